/*
 * A league reward's gold, fame and flask amounts, held as a struct.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public struct LeagueRewardConfigData
	{
		public int Gold { get; set; }
		public int Fame { get; set; }
		public int Flasks { get; set; }
	}
}
