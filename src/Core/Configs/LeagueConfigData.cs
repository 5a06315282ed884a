/*
 * One league's config: id, league number, icon, term, star count and its gold, fame and flask
 * reward.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class LeagueConfigData
	{
		public string Id { get; set; }
		public int League { get; set; }
		public string Icon { get; set; }
		public string Term { get; set; }
		public int Stars { get; set; }
		public LeagueRewardConfigData Reward { get; set; }
	}
}
