using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	/// <summary>
	/// A card's visual effect: rows of animation keys.
	/// </summary>
	[GenerateUnityProxy]
	public sealed class AnimationCommand
	{
		public List<List<AnimationKey>> Keys { get; set; }
	}
}
