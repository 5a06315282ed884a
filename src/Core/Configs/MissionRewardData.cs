/*
 * A reward's currency amounts, experience and chest names; a stage holds both a Reward and a
 * FakeReward.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class MissionRewardData
	{
		public int Gold { get; set; }
		public int Fame { get; set; }
		public int Strix { get; set; }
		public int Flasks { get; set; }
		public string[] Chests { get; set; }
		public int Experience { get; set; }
	}
}
