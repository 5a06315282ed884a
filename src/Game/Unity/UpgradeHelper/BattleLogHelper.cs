/*
 * Turns the stat modifications gathered during one ability use into a localized battle-log string.
 * GenerateAbilityLog has AnalizeCollector merge the modifications per target and stat. It then
 * writes a header line and one comma-joined line of target descriptions, built by GeneratPairDesc
 * and FormatEffect. For a non-awaken ability, changes made by another unit follow as separate coat
 * lines. All text comes from Loc, which reads keys under "SkillPanel/".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Terminus.Core;
using Terminus.Core.Effects;
using Terminus.Utility;

namespace Terminus.Game.Unity.UpgradeHelper
{
    public class BattleLogHelper
    {
		public static string GenerateAbilityLog(ModificationsCollector collector, Terminus.Core.Unit caster, Terminus.Core.Ability ability, Terminus.Core.Team playerTeam)
        {
			AnalizeCollector(collector, caster, out Dictionary<Terminus.Core.Unit, List<Change>> changes, out Dictionary<Terminus.Core.Unit, List<Change>> changesCoat, out Terminus.Core.Unit coatCaster);

			var builder = new StringBuilder();
			// The awaken branch differs in three ways: its header key, the ":" postfix passed for
			// the caster name, and no coat lines.
			if (ability.isAwaken)
			{
				bool isAny = changes.Any((x) => x.Value.Any());
				string desc = "";
                string casterStr = GetUnitName(caster, playerTeam, ":");
				string log = string.Format(Loc("log_awaken"), casterStr, desc);
				builder.AppendLine(log);
				if (isAny)
				{
					bool first = true;
					foreach (var pair in changes)
					{
						// Targets whose changes all cancelled keep an empty list. This check skips
						// them, and isAny decides whether the summary line is written at all.
						if (pair.Value.Any())
						{
							string str = GeneratPairDesc(pair.Key, pair.Value, playerTeam);
							// The separator goes before each description except the first one
							// written, giving "A, B, C".
							if (!first)
								builder.Append(", ");
							builder.Append(str);
							first = false;
						}
					}
					builder.AppendLine();
				}
			}
			else
			{
				bool isAny = changes.Any((x) => x.Value.Any());
				string desc = "";
				string casterStr = GetUnitName(caster, playerTeam);
				string log = string.Format(Loc("log_ability"), casterStr, desc);

				builder.AppendLine(log);
				if (isAny)
				{
					bool first = true;
					foreach (var pair in changes)
					{
						if (pair.Value.Any())
						{
							string str = GeneratPairDesc(pair.Key, pair.Value, playerTeam);
							if (!first)
								builder.Append(", ");
							builder.Append(str);
							first = false;
						}
					}
					builder.AppendLine();
				}
				// This tests only for keys, so a coat target whose changes cancelled still gets a
				// line with an empty effect list.
				if (changesCoat.Any())
				{
					builder.AppendLine();
					foreach (var pair in changesCoat)
					{
						// Every coat line names coatCaster, which is the last non-caster unit seen
						// in the collector.
						string coatStr = GetUnitName(coatCaster, playerTeam);
						string str = GeneratPairDesc(pair.Key, pair.Value, playerTeam);
						string coatLog = string.Format(Loc("log_coat"), coatStr, str);
						builder.AppendLine(coatLog);
					}
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Sums every modification per target and stat, so two +2 and one -1 on the same stat log
		/// as one +3. Modifications from a unit other than the caster are coat changes, kept apart
		/// with that unit as coatCaster. Pairs whose deltas cancel to 0, or whose stat is 0, are
		/// then dropped, but the target's key stays with an empty list.
		/// </summary>
		private static void AnalizeCollector(ModificationsCollector collector, Terminus.Core.Unit caster, out Dictionary<Terminus.Core.Unit, List<Change>> changes, out Dictionary<Terminus.Core.Unit, List<Change>> changesCoat, out Terminus.Core.Unit coatCaster)
		{
			changes = new Dictionary<Terminus.Core.Unit, List<Change>>();
			changesCoat = new Dictionary<Terminus.Core.Unit, List<Change>>();
			coatCaster = null;

			foreach (var mod in collector.modifications)
			{

				// Any modification whose caster differs from this caster counts as coat, and each
				// such one overwrites coatCaster.
				var byTarget = mod.caster == caster ? changes : changesCoat;
				if (byTarget == changesCoat)
					coatCaster = mod.caster;
				if (!byTarget.TryGetValue(mod.target, out var chList))
				{
					chList = new List<Change>();
					byTarget[mod.target] = chList;
				}
				var ch = chList.FirstOrDefault((x) => x.stat == mod.stat);
				if (ch == null)
				{
					ch = new Change() { stat = mod.stat, delta = 0 };
					chList.Add(ch);
				}
				ch.delta += mod.delta;
			}
			foreach (var pair in changes)
			{
				pair.Value.RemoveAll((x) => x.delta == 0 || x.stat == 0);
			}
			foreach (var pair in changesCoat)
			{
				pair.Value.RemoveAll((x) => x.delta == 0 || x.stat == 0);
			}
		}

		public static string GenerateRoundString(Terminus.Core.Team team, Terminus.Core.Team playerTeam)
        {
			uint myTeamID = playerTeam.id;
			uint opTeamID = team.id;
			string log = string.Format(Loc("log_round"), team.round);
			return "";
		}

		private static string GeneratPairDesc(Terminus.Core.Unit unit, List<Change> chList, Terminus.Core.Team casterTeam)
        {
            var builder = new StringBuilder();
			bool first = true;
			foreach (Change ch in chList)
			{
				if (!first)
					builder.Append(", ");
				// Effects are joined in the order their stats first appeared in the collector.
				builder.Append(FormatEffect(ch));
				first = false;
			}
			string unitName = GetUnitName(unit, casterTeam);
			return string.Format(Loc("log_pair"), unitName, builder);
		}

		private static string GetUnitName(Terminus.Core.Unit unit, Terminus.Core.Team playerTeam, string postfix = "")
		{
			return "";
		}

		static string FormatEffect(Change ch)
		{
			string effect = Loc("log_ch");
			string stat = Loc(Stat.ToString(ch.stat) + ".rod");
			// Positive deltas get an explicit "+" and negatives keep their own sign, so 3 shows as
			// "+3" and -2 as "-2". Zero never gets here, because AnalizeCollector removes it.
			string plus = ch.delta > 0 ? "+" + ch.delta : "" + ch.delta;
			return string.Format(effect, plus, stat);
		}

		public static string Loc(string key)
		{
			string str = LocalizationUtility.Get("SkillPanel/" + key);
			// A missing or empty entry falls back to the key with a leading asterisk, for example
			// "*log_ch".
			if (string.IsNullOrEmpty(str))
				str = "*" + key;
			return str;
		}

		/// <summary>
		/// Net change of one stat on one target; delta sums the deltas of all merged modifications.
		/// </summary>
		public class Change
		{
			public int delta;//изменения
			public int stat;
		}

		public static string GenerateExtraMoveLog(Terminus.Core.Unit unit, Terminus.Core.Team playerTeam)
		{
			string unitName = GetUnitName(unit, playerTeam);
			// The unit's at value is passed negated, so an at of -2 is formatted as 2.
			return string.Format(Loc("log_run"), unitName, -unit.at);
		}
	}
}
