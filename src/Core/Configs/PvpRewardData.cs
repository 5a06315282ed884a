/*
 * A PvP reward: gold, fame, experience and PvP points.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class PvpRewardData
	{
		public int Gold { get; set; }
		public int Fame { get; set; }
		public int Experience { get; set; }
		public int PvPPoints { get; set; }
	}
}
