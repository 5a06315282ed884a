/*
 * Runs single effects against a fresh Battle and checks the records each one leaves: the amount
 * asked for next to the amount applied, scaling by item or ally counts, rounding, card piles and
 * use counts, spawning, swapping, granted abilities and marked items. Most tests go through
 * Battle.Apply and read the returned list. CostHp and AutoRegen are called directly on one shared
 * BattleProcessorResult, so their records can be read in order. The last two tests cover parameter
 * upgrades and CVar parsing on their own.
 */
using System.Linq;
using Terminus.Core;
using Terminus.Core.Effects;
using Terminus.Core.Effects.PropertyBased;
using Xunit;
using static Terminus.Tests.Core.Battle;

namespace Terminus.Tests.Core
{
	public class EffectTests
	{
		[Fact]
		public void HealRegenAndCostRecordAppliedNextToRequested()
		{
			var b = new Battle();
			var caster = b.Add(b.team1, "ens_warrior", 0, 0);
			var target = b.Add(b.team1, "ens_warrior", 0, 1);
			// Taking 6 off a maxhp of 10 leaves 4, so only 6 of the 8 asked for can fit.
			target.stat[1].Modify(-6);
			target.items.AddRange(new[] { new Buf(), new Buf() });

			// amount 4 times 2 items asks for 8; hp stops at maxhp 10
			var heal = Apply("HEAL", caster, target, "amount=4 mod=item_count").Single();
			Assert.Equal((1, 6, 8, 10), (heal.stat, heal.delta, heal.sourceDelta, target.hp));

			// without amount the caster's heal stat is used; ally_count counts every unit with the tag
			Set(caster, "heal", 1);
			// Hp goes from 10 to 1; heal stat 1 times the two warriors counted for melee asks for
			// 2, which fits.
			target.stat[1].Modify(-9);
			Assert.Equal(2, Apply("HEAL", caster, target, "mod=ally_count ally_tag=melee").Single().delta);

			var result = new BattleProcessorResult();
			new CostHp().Apply(target, caster.abilities.Single(a => a.Id == "strike").Clone(), result);
			// Fireball takes hp from 3 to 1, giving the (-2, -2) record.
			new CostHp().Apply(target, AbilityManager.GetByIdClone("fireball", 1), result);
			Set(target, "regen", 20);
			// From hp 1, regen 20 can only apply the 9 that reaches 10, but the record keeps 20;
			// the second call then finds hp full.
			new AutoRegen().Apply(target, result);
			new AutoRegen().Apply(target, result);
			// a cost of 0 and a regen at full hp leave no record
			Assert.Equal(new[] { (-2, -2), (9, 20) }, result.difResult.Select(r => (r.delta, r.sourceDelta)));
		}

		[Fact]
		public void ChangeAndBuffStatScaleByModsAndRoundAwayFromZero()
		{
			var b = new Battle();
			var caster = b.Add(b.team1, "ens_warrior", 0, 0);
			b.Add(b.team1, "ens_archer", 0, 1);
			var target = b.Add(b.team2, "ens_warrior", 5, 0);
			target.items.AddRange(new[] { new Buf(), new Buf(), new Buf() });

			// 1.5 x 3 items = 4.5 gives 5
			var rec = Apply("CHANGE_STAT", caster, target, "stat=at amount=1.5 mod=item_count").Single();
			Assert.Equal((2, 5, 5, 8), (rec.stat, rec.delta, rec.sourceDelta, target.at));
			// With no mod, -0.5 rounds away from zero to -1, taking at from 8 to 7; the next line
			// raises it to 9.
			Assert.Equal(-1, Apply("CHANGE_STAT", caster, target, "stat=at amount=-0.5").Single().delta);
			Assert.Equal(2, Apply("CHANGE_STAT", caster, target, "stat=at amount=2.0").Single().delta);
			// the stat stops at 0: the record keeps what was applied and what was asked
			rec = Apply("CHANGE_STAT", caster, target, "stat=at amount=-20").Single();
			// Because at is 9 here, asking for -20 applies only -9.
			Assert.Equal((-9, -20, 0), (rec.delta, rec.sourceDelta, target.at));

			// BUFF_STAT only records: 0.3 x 2 allies (empty tag: all) = 0.6 gives 1
			var buff = Apply("BUFF_STAT", caster, target, "stat=armor amount=0.3 mod=ally_count").Single();
			Assert.Equal((6, 1, 1, true, 0), (buff.stat, buff.delta, buff.sourceDelta, buff.buff, target.armor));
			// Only the archer carries the shooter tag, so -0.3 times 1 rounds away from zero to
			// -1.
			Assert.Equal(-1, Apply("BUFF_STAT", caster, target, "stat=armor amount=-0.3 mod=ally_count ally_tag=shooter").Single().delta);
		}

		[Fact]
		public void CardEffectsFillTheTeamsPilesAndUses()
		{
			var b = new Battle();
			var caster = b.Add(b.team1, "hero_ens");
			var ability = new Ability { CardLevel = 3 };

			// The unit card lands in unitCards at the ability's CardLevel 3, and the bandage goes
			// to supportCards.
			Apply("ADD_CARD", caster, caster, "card=ens_archer", ability);
			Apply("ADD_CARD", caster, caster, "card=ens_bandage", ability);
			Assert.Equal(("ens_archer", 3), b.team1.unitCards.Select(c => (c.techName, c.level)).Single());
			Assert.Equal(CardPresetType.Support, b.team1.supportCards.Single().preset.Type);

			var given = Apply("GIVE_CARD", caster, null, "card=ens_warrior", ability).Single();
			Assert.Equal((1002, "cards_given"), (given.stat, given.tag));
			// Count 5 over a list of two cards still adds exactly one of each, as the three round
			// cards show.
			Apply("GIVE_RANDOM_CARD", caster, null, "cards=ens_archer,ens_bandage count=5", ability);
			Assert.Equal(new[] { "ens_archer", "ens_bandage", "ens_warrior" }, b.team1.roundCards.Select(c => c.techName).OrderBy(n => n));
			Assert.All(b.team1.roundCards, c => Assert.Equal(3, c.level));
			// Even with count 0, a single record comes back.
			Assert.Single(Apply("GIVE_RANDOM_CARD", caster, null, "cards=ens_archer count=0"));

			// The match ends with support and unit use counts of 1 and 2; card=action gives no
			// record.
			Assert.Equal(1000, Apply("CARD_USAGE", caster, caster, "card=support amount=1").Single().stat);
			Assert.Equal(1001, Apply("CARD_USAGE", caster, caster, "card=unit amount=2").Single().stat);
			Assert.Empty(Apply("CARD_USAGE", caster, caster, "card=action amount=5"));
			Assert.Equal((1, 2), (b.match.supportCardCanUseCount, b.match.unitCardCanUseCount));
		}

		[Fact]
		public void SpawnSwapAddAbilityAndDestroyItems()
		{
			var b = new Battle();
			var caster = b.Add(b.team1, "hero_ens");
			b.Add(b.team1, "ens_warrior", 0, 0);
			b.Add(b.team1, "ens_warrior", 0, 2);

			// The warriors hold (0,0) and (0,2), so the archer lands on (0,1) at level 2, the
			// CardLevel of Battle.Apply's default ability.
			Assert.Equal("spawn_unit", Apply("SPAWN_UNIT", caster, null, "unit=ens_archer").Single().tag);
			var spawned = b.team1.units.Last();
			Assert.Equal(("ens_archer", 2, spawned), (spawned.techName, spawned.level, b.ground.GetCell(V(0, 1)).unit));
			// no free start cell: nothing
			Assert.Empty(Apply("SPAWN_UNIT", caster, null, "unit=ens_archer"));
			// Hero, two warriors and the archer: the failed spawn added nothing.
			Assert.Equal(4, b.team1.units.Count);

			Assert.Equal("swap_unit", Apply("RANDOM_SWAP", caster, spawned).Single().tag);
			// The unit now stands in columns 1 to 4, away from both teams' start columns, and its
			// start cell is free again.
			Assert.InRange(spawned.pos.x, 1, 4);
			Assert.Same(spawned, b.ground.GetCell(spawned.pos).unit);
			Assert.True(b.ground.GetCell(V(0, 1)).isFree);

			Apply("ADD_ABILITY", caster, spawned, "ability=bloodlust", new Ability { CardLevel = 4 });
			Apply("ADD_ABILITY", caster, spawned, "ability=nothing");
			var added = spawned.abilities.Last();
			// The name nothing adds no ability, so the count stays at 2. The added copy is marked
			// hiddenUnitInfo and takes CardLevel 4, while the manager's own bloodlust stays
			// unmarked.
			Assert.Equal((2, "bloodlust", true, 4), (spawned.abilities.Count, added.Id, added.hiddenUnitInfo, added.CardLevel));
			Assert.False(AbilityManager.GetByIdClone("bloodlust", 1).hiddenUnitInfo);

			var items = new[] { new Buf(), new Buf(), new Buf() };
			spawned.items.AddRange(items);
			var marked = Apply("DESTROY_ITEMS", caster, spawned, "amount=2");
			// The first two items in list order each get a record naming them as destroyBuf.
			Assert.Equal(items.Take(2), marked.Select(r => r.destroyBuf));
			Assert.Equal(17, marked.Select(r => r.stat).Distinct().Single());
		}

		[Fact]
		public void RandomSwapWithoutFreeCellLeavesTheUnit()
		{
			var b = new Battle();
			var caster = b.Add(b.team1, "hero_ens");
			var unit = b.Add(b.team2, "ens_warrior", 5, 1);
			// With columns 1 to 4 blocked, a swap has no cell to go to.
			foreach (var cell in b.ground.allCells.Where(c => c.pos.x > 0 && c.pos.x < 5))
				cell.obstacle = true;
			Assert.Empty(Apply("RANDOM_SWAP", caster, unit));
			Assert.Equal(V(5, 1), unit.pos);
		}

		[Fact]
		public void EffectParamsUpgradeFlashAndClone()
		{
			var p = new OperationEffectParams(new System.Collections.Generic.Dictionary<string, string> { { "amount", "2" }, { "tag", "melee" } });
			// Upgrades apply in call order: 2 plus 1.5 is 3.5, and doubling gives 7.
			p.Upgrade("add", "amount", "1.5");
			p.Upgrade("mult", "amount", "2");
			Assert.Equal((7f, 7), (p.AsFloat("amount"), p.AsInt("amount")));
			// An add on a non-numeric value leaves shooter as the string; a mult on a missing key
			// reads back as 0.
			p.Upgrade("add", "tag", "shooter");
			p.Upgrade("mult", "knock", "3");
			Assert.Equal(("shooter", 0), (p.AsString("tag"), p.AsInt("knock")));

			var clone = p.Clone();
			// Changing the clone leaves p at 7.
			clone.Upgrade("replace", "amount", "9");
			Assert.Equal((7, 9), (p.AsInt("amount"), clone.AsInt("amount")));
			// FlashOverride brings back the constructor values and removes knock from p, while the
			// clone keeps its 9.
			p.FlashOverride();
			Assert.Equal((2, "melee", false, 9), (p.AsInt("amount"), p.AsString("tag"), p.IsExists("knock"), clone.AsInt("amount")));
		}

		[Fact]
		public void CVarParsing()
		{
			// Int of the text 2.5 is 0; true reads as 1, false and non-numbers as 0, and the float
			// -2.3 gives -3 from Int but prints as -2.3.
			Assert.Equal((2.5f, 0, true), (new CVar("2.5").Float, new CVar("2.5").Int, new CVar("2.5").IsFloat()));
			Assert.Equal((1f, 1, true), (new CVar("true").Float, new CVar("true").Int, new CVar("true").IsBool()));
			Assert.Equal((0f, 0), (new CVar("false").Float, new CVar("abc").Int));
			Assert.Equal((-3, "-2.3"), (new CVar(-2.3f).Int, new CVar(-2.3f).String));
		}
	}
}
