/*
 * A card's config entry, keyed by TechName. CardFactory reads Visual, IsHero, Tags, Ability and
 * Awaken from it to build a unit, and AbilityManager resolves the ability ids in Ability and
 * Awaken.
 */
namespace Terminus.Core.Configs
{
	public sealed class CardPreset
	{
		public CardPresetType Type { get; set; }
		public CardPresetCategory Category { get; set; }
		public Rarity Rarity { get; set; }
		public bool IsHero { get; set; }
		public string TechName { get; set; }
		public string Visual { get; set; }
		public string Ability { get; set; }
		/// <summary>
		/// May be null; CardFactory then adds no awaken abilities.
		/// </summary>
		public string[] Awaken { get; set; }
		public string[] Tags { get; set; }
		public bool IsInternal { get; set; }
		public Terminus.Core.CTO.Upgrades.Upgrade Upgrade { get; set; }
		public Ability Ability_v { get; set; }
		public AnimationCommand Effect_v { get; set; }
		public string AbilityHeal { get; set; }
		public string[] RequireUnitTag { get; set; }
		public string[] AiTargetTags { get; set; }
		public int Duration { get; set; }
	}
}
