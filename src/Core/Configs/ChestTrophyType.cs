/*
 * Trophy kinds a chest grants; NONE_OR_MIXED is 0, the default value.
 */
namespace Terminus.Core.Configs
{
	public enum ChestTrophyType
	{
		NONE_OR_MIXED,
		GOLD,
		FAME,
		STRIX,
		FLASK,
		SUPPLIES,
		EXP,
		CARD_COMMON,
		CARD_EPIC,
		CARD_LEGENDARY
	}
}
