using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Terminus.Core;
using Terminus.Core.Effects;
using Terminus.Core.Helper;
using Terminus.Game;
using UnityEngine;

namespace Terminus.Tests.Core
{
	/// <summary>
	/// A match on a 6x3 ground: team 1 starts in column 0 facing right, team 2 in column 5 facing left.
	/// Cards, classes and abilities come from the shipped config files through ConfigDataProvider.
	/// </summary>
	public class Battle
	{
		public readonly Match match;
		public Team team1 => match.team1;
		public Team team2 => match.team2;
		public Ground ground => match.ground;

		public Battle()
		{
			// no cached configs: ConfigDataProvider reads the shipped files
			EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "terminus-core-tests-prefs.json");
			PlayerPrefs.DeleteAll();
			ConfigDataProvider.SetDataIsDirty();
			match = new Match(new Ground(6, 3),
				new Team(1, IntVector2.Right, Column(0)),
				new Team(2, -IntVector2.Right, Column(5)));
		}

		static IEnumerable<IntVector2> Column(int x) => Enumerable.Range(0, 3).Select(y => new IntVector2(x, y));

		/// <summary>
		/// A unit made by CardFactory, joined to the team and, unless it is off the board, moved onto the cell.
		/// </summary>
		public Unit Add(Team team, string techName, int x = -1, int y = 0, int level = 1)
		{
			var unit = CardFactory.CreateUnitFromScratch(techName, level);
			team.AddUnit(unit);
			if (x >= 0)
				BattleProcessor.ExecuteMove(unit, ground.GetCell(new IntVector2(x, y)));
			return unit;
		}

		public static List<ModificationParam> Apply(string effect, Unit caster, Unit target, string prms = "", Ability ability = null)
		{
			var param = new OperationEffectParams(prms.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]));
			return Apply(effect, caster, target, param, ability);
		}

		public static List<ModificationParam> Apply(string effect, Unit caster, Unit target, OperationEffectParams param, Ability ability = null)
		{
			var result = new BattleProcessorResult();
			OperationEffectFactory.CreateEffect(effect).Apply(ability ?? new Ability { CardLevel = 2 }, caster, target, param, result);
			return result.difResult;
		}

		public static void Set(Unit unit, string stat, int value) => unit.stat[Stat.ToStat(stat)].value = value;

		public static IntVector2 V(int x, int y) => new IntVector2(x, y);
	}
}
