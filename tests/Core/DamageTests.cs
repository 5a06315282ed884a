using System.Linq;
using Terminus.Core;
using Xunit;
using static Terminus.Tests.Core.Battle;

namespace Terminus.Tests.Core
{
	public class DamageTests
	{
		[Fact]
		public void HeroSpellScalesByTaggedAlliesThenArmorClampDestroyAndKnock()
		{
			var b = new Battle();
			var hero = b.Add(b.team1, "hero_ens");
			b.Add(b.team1, "ens_warrior", 1, 0);
			b.Add(b.team1, "ens_warrior", 1, 2);
			var target = b.Add(b.team2, "ens_archer", 3, 1);
			Set(target, "armor", 1);
			Set(target, "clamp", 2);
			Buf first = new Buf(), last = new Buf();
			target.buffList.AddRange(new[] { first, last });

			var rec = Apply("DAMAGE", hero, target, "amount=2 casterUnitMiltiplierTag=melee destroy=1 knock=1");

			Assert.Equal(new[] { 17, 1, 16 }, rec.Select(r => r.stat));
			Assert.Same(last, rec[0].destroyBuf);
			Assert.Equal((-2, -4), (rec[1].delta, rec[1].sourceDelta));
			Assert.Equal(4, target.hp);
			Assert.Equal(V(4, 1), rec[2].KnockbackSteps.Single().to);
		}

		[Fact]
		public void UnitHitDrainsDestroysAndKnocks()
		{
			var b = new Battle();
			var caster = b.Add(b.team1, "ens_warrior", 2, 1);
			var target = b.Add(b.team2, "ens_archer", 3, 1);
			caster.stat[1].Modify(-2);
			Set(caster, "drain", 2);
			Set(caster, "destroy", 1);
			Set(caster, "knock", 1);
			Set(target, "armor", 1);
			var buf = new Buf();
			target.buffList.Add(buf);

			var rec = Apply("DAMAGE", caster, target);

			Assert.Equal(new[] { 1, 17, 1, 16 }, rec.Select(r => r.stat));
			Assert.Equal((caster, 2), (rec[0].target, rec[0].delta));
			Assert.Same(buf, rec[1].destroyBuf);
			Assert.Equal((target, -2, -3), (rec[2].target, rec[2].delta, rec[2].sourceDelta));
			Assert.Equal((10, 4), (caster.hp, target.hp));
			Assert.Single(rec.Take(3).Select(r => r.uniqId).Distinct());
		}

		[Fact]
		public void UnitHitKeywordRules()
		{
			var b = new Battle();
			var archer = b.Add(b.team1, "ens_archer");
			var warrior = b.Add(b.team1, "ens_warrior");
			var enemyHero = b.Add(b.team2, "hero_ens");
			var target = b.Add(b.team2, "ens_warrior");

			// brutal and caution count against heroes only, and each keeps the hit at 1 or more
			Set(archer, "brutal", 1);
			Set(archer, "caution", 5);
			Assert.Equal(-1, Apply("DAMAGE", archer, enemyHero).Single().delta);
			Assert.Equal(-2, Apply("DAMAGE", archer, target).Single().delta);

			// shoot armor stacks on armor against shooters only; clamp caps; ignore skips all three
			Set(target, "armor", 1);
			Set(target, "shootarmor", 1);
			Set(target, "clamp", 1);
			Assert.Equal((0, -2), Apply("DAMAGE", archer, target).Select(r => (r.delta, r.sourceDelta)).Single());
			Assert.Equal(-1, Apply("DAMAGE", warrior, target).Single().delta);
			Set(archer, "ignore", 1);
			Assert.Equal(-2, Apply("DAMAGE", archer, target).Single().delta);

			// ignore does not pass a shield: one charge goes and nothing gets through
			Set(target, "shield", 1);
			var shielded = Apply("DAMAGE", archer, target);
			Assert.Equal(new[] { (7, -1), (1, 0) }, shielded.Select(r => (r.stat, r.delta)));
			Assert.Equal((0, 5), (target.shield, target.hp));

			// poison takes the whole hp of a unit, not of a hero; drain at full hp records nothing
			Set(warrior, "poison", 1);
			Set(warrior, "drain", 1);
			Assert.Equal(-5, Apply("DAMAGE", warrior, target).Single().delta);
			Assert.Equal(-3, Apply("DAMAGE", warrior, enemyHero).Single().delta);
		}

		[Fact]
		public void SpellRules()
		{
			var b = new Battle();
			var hero = b.Add(b.team1, "hero_ens");
			var target = b.Add(b.team2, "ens_warrior", 3, 1);
			target.buffList.Add(new Buf());

			// no living ally has the tag: the spell is 0 and leaves no record
			Assert.Empty(Apply("DAMAGE", hero, target, "amount=5 casterUnitMiltiplierTag=melee destroy=1"));

			// armor never drives the hit below 0; the raw amount is still recorded
			Set(target, "armor", 9);
			Assert.Equal((0, -5), Apply("DAMAGE", hero, target, "amount=5 destroy=1").Select(r => (r.delta, r.sourceDelta)).Single());

			// a shield soaks the hit: one charge, no buff destroyed, knockback still runs
			Set(target, "armor", 0);
			Set(target, "shield", 2);
			var rec = Apply("DAMAGE", hero, target, "amount=5 destroy=1 knock=1");
			Assert.Equal(new[] { (7, -1), (1, 0), (16, 0) }, rec.Select(r => (r.stat, r.delta)));
			Assert.Equal((1, 10), (target.shield, target.hp));
		}

		[Fact]
		public void KnockbackChainStopsAtObstacleHeroCellOpponentStartAndEdge()
		{
			foreach (var blocker in new[] { "obstacle", "heroCell" })
			{
				var b = new Battle();
				var hero = b.Add(b.team1, "hero_ens");
				var target = b.Add(b.team2, "ens_warrior", 2, 1);
				var behind = b.Add(b.team2, "ens_archer", 3, 1);
				var cell = b.ground.GetCell(V(5, 1));
				if (blocker == "obstacle") cell.obstacle = true; else cell.heroCell = true;

				var steps = Apply("DAMAGE", hero, target, "knock=3").Single().KnockbackSteps;

				Assert.Equal(new[] { (target, V(3, 1)), (behind, V(4, 1)) }, steps.Select(s => (s.unit, s.to)));
				Assert.Equal(V(2, 1), target.pos);
			}

			var m = new Battle();
			var caster = m.Add(m.team1, "hero_ens");
			var enemy = m.Add(m.team2, "ens_warrior", 3, 1);
			m.Add(m.team1, "ens_archer", 4, 1);
			// the chain's last unit may not be pushed onto a start cell of its opponent
			Assert.All(Apply("DAMAGE", caster, enemy, "knock=2").Single().KnockbackSteps, s => Assert.Equal(s.unit.pos, s.to));

			// a unit may be pushed onto its own team's start cell, and no further than the edge
			var lone = m.Add(m.team2, "ens_warrior", 4, 0);
			Assert.Equal(V(5, 0), Apply("DAMAGE", caster, lone, "knock=3").Single().KnockbackSteps.Single().to);
		}
	}
}
