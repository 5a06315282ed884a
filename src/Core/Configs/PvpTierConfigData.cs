/*
 * A PvP tier spanning Min to Max, with its reward.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class PvpTierConfigData
	{
		public int Min { get; set; }
		public int Max { get; set; }
		public PvpRewardData Reward { get; set; }
	}
}
