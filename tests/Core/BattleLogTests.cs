/*
 * Checks the text BattleLogHelper builds from effect records. Cast runs every effect of an ability
 * into one shared BattleProcessorResult, in the order the ability lists them, and renders those
 * records through a ModificationsCollector. The tests compare the lines for the normal ability,
 * the awaken ability, a hit that armor fully soaks, an extra move, and a record whose change comes
 * from another unit.
 */
using System;
using System.Linq;
using Terminus.Core;
using Terminus.Core.Effects;
using Terminus.Game.Unity.UpgradeHelper;
using Xunit;
using static Terminus.Tests.Core.Battle;

namespace Terminus.Tests.Core
{
	public class BattleLogTests
	{
		static string Cast(Unit caster, Unit target, Ability ability)
		{
			var result = new BattleProcessorResult();
			foreach (var effect in ability.Effects)
				OperationEffectFactory.CreateEffect(effect.Name).Apply(ability, caster, target, effect.param, result);
			return BattleLogHelper.GenerateAbilityLog(new ModificationsCollector(result.difResult), caster, ability, caster.team);
		}

		[Fact]
		public void AbilityAwakenAndExtraMoveLinesComeFromTheTerms()
		{
			var b = new Battle();
			var warrior = b.Add(b.team1, "ens_warrior", 2, 1);
			var archer = b.Add(b.team2, "ens_archer", 3, 1);
			// Lowering the warrior's stat 1 by 3 leaves room under its maximum, so drain 1 can
			// record the +1 line ahead of the -3 hit.
			warrior.stat[1].Modify(-3);
			Set(warrior, "drain", 1);
			var nl = Environment.NewLine;

			Assert.Equal($"Ability:{nl}+1 hp, -3 hp{nl}", Cast(warrior, archer, warrior.abilities.Single(a => !a.isAwaken)));
			Assert.Equal($"Awaken:{nl}+2 attack{nl}", Cast(warrior, warrior, warrior.abilities.Single(a => a.isAwaken)));
			// a hit fully soaked leaves only the header
			Set(archer, "armor", 9);
			Set(warrior, "drain", 0);
			Assert.Equal($"Ability:{nl}", Cast(warrior, archer, warrior.abilities.Single(a => !a.isAwaken)));
			Assert.Equal("runs -5", BattleLogHelper.GenerateExtraMoveLog(warrior, b.team1));
		}

		[Fact]
		public void ChangesFromAnotherUnitGoOnTheirOwnCoatLine()
		{
			var b = new Battle();
			var warrior = b.Add(b.team1, "ens_warrior", 2, 1);
			var archer = b.Add(b.team2, "ens_archer", 3, 1);
			// The second record changes the warrior itself and names the archer where the first
			// names the warrior, so it is printed after a blank line under the coat label rather
			// than joined to the ability line.
			var mods = new[] { new ModificationParam(archer, 1, -2, warrior, -2, ""), new ModificationParam(warrior, 1, -1, archer, -1, "") };
			var nl = Environment.NewLine;

			Assert.Equal($"Ability:{nl}-2 hp{nl}{nl}coat: -1 hp{nl}",
				BattleLogHelper.GenerateAbilityLog(new ModificationsCollector(mods), warrior, warrior.abilities.Single(a => !a.isAwaken), b.team1));
		}
	}
}
