/*
 * One difficulty stage of a mission. It gives the enemy deck with its unit, support and per-card
 * bonus levels and its deck generation data, the same deck fields for the player, the cost, a real
 * and a fake reward, challenge names and swipe cooldowns.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class MissionStageData
	{
		public string Deck { get; set; }
		public int DeckLevelUnits { get; set; }
		public int DeckLevelSupports { get; set; }
		public Dictionary<string, int> DeckLevelBonus { get; set; }
		public MissionStageDeckGenerationData GenerateDeck { get; set; }
		public string PlayerDeck { get; set; }
		public int PlayerDeckLevelUnits { get; set; }
		public int PlayerDeckLevelSupports { get; set; }
		public Dictionary<string, int> PlayerDeckLevelBonus { get; set; }
		public int Cost { get; set; }
		public MissionRewardData Reward { get; set; }
		public MissionRewardData FakeReward { get; set; }
		public string[] Challenges { get; set; }
		public SwipeCooldownsData SwipeCooldown { get; set; }
	}
}
