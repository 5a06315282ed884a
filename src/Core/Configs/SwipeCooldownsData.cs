/*
 * An initial swipe cooldown and a per-turn one, both integers.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class SwipeCooldownsData
	{
		public int Initial { get; set; }
		public int Turn { get; set; }
	}
}
