/*
 * A struct with a float All and two nullable floats, Hp and At.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.CTO.Battle
{
	[GenerateUnityProxy]
	public struct StatsOverrideMultiplier
	{
		public float All { get; set; }
		public float? Hp { get; set; }
		public float? At { get; set; }
	}
}
