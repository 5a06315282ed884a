/*
 * Builds cards and battle units from config by tech name. CreateCard only attaches the card
 * preset, while CreateUnitFromScratch also copies the class preset's stats into the unit's stat
 * table. It then clones the unit's ability and awaken abilities through AbilityManager at the card
 * level, so each unit owns its own copies and changes to them leave the config untouched.
 */
using System.Linq;
using Terminus.Core.Configs;
using Terminus.Game;

namespace Terminus.Core
{
	public static class CardFactory
	{
		public static UnitCard CreateCard(string techName, int level)
		{
			return new UnitCard { techName = techName, level = level, preset = ConfigDataProvider.GetCardPreset(techName) };
		}

		/// <summary>
		/// A full-hp unit of the card's class (hp, at, stride, range, resist, coat) with the card's
		/// tags, its ability and its awaken abilities at the card's level.
		/// </summary>
		public static Unit CreateUnitFromScratch(string techName, int level)
		{
			CardPreset preset = ConfigDataProvider.GetCardPreset(techName);
			// With no class preset the stat block is skipped and every stat stays at 0.
			ClassPreset classPreset = ConfigDataProvider.GetClassPreset(techName);
			var unit = new Unit
			{
				techName = techName,
				level = level,
				preset = preset,
				visual = preset.Visual,
				isHero = preset.IsHero
			};
			if (preset.Tags != null)
				unit.tags.AddRange(preset.Tags);
			if (classPreset != null)
			{
				unit.stat[Stat.MaxHp].value = classPreset.Hp;
				// Hp starts equal to MaxHp, so the unit enters at full health.
				unit.stat[Stat.Hp].value = classPreset.Hp;
				// A name missing from Stat.Names maps to code 0, so its value would land in the
				// none slot.
				unit.stat[Stat.ToStat("at")].value = classPreset.At;
				unit.stat[Stat.ToStat("stride")].value = classPreset.Stride;
				unit.stat[Stat.ToStat("range")].value = classPreset.Range;
				unit.stat[Stat.ToStat("resist")].value = classPreset.Resist;
				unit.stat[Stat.ToStat("coat")].value = classPreset.Coat;
			}
			var ability = AbilityManager.GetByIdClone(preset.Ability, level);
			if (ability != null)
				unit.abilities.Add(ability);
			// A null Awaken list adds nothing, and ids with no configured ability are dropped.
			foreach (var awaken in (preset.Awaken ?? new string[0]).Select(id => AbilityManager.GetByIdClone(id, level)).Where(a => a != null))
			{
				awaken.isAwaken = true;
				unit.abilities.Add(awaken);
			}
			return unit;
		}
	}
}
