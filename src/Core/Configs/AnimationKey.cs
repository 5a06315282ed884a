/*
 * One named key at a time value; AnimationCommand holds rows of them.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class AnimationKey
	{
		public string Name { get; set; }
		public float Time { get; set; }
	}
}
