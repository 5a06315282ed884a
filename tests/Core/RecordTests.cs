/*
 * Reads a mixed list of effect records through ModificationsCollector and the collapse helpers:
 * two drained hits from the warrior, a zero-amount buff and a card record. It also checks the tag
 * colors and the hidden flag of abilities.
 */
using System.Linq;
using Terminus.Core;
using Terminus.Core.Effects;
using Terminus.Game.Unity.AbilityHelper;
using Xunit;
using static Terminus.Tests.Core.Battle;

namespace Terminus.Tests.Core
{
	public class RecordTests
	{
		[Fact]
		public void CollectorFiltersAndCollapsesTheRecordsOfRealHits()
		{
			var b = new Battle();
			var w = b.Add(b.team1, "ens_warrior", 2, 1);
			var a = b.Add(b.team2, "ens_archer", 3, 1);
			w.stat[1].Modify(-3);
			Set(w, "drain", 1);
			var all = Apply("DAMAGE", w, a)
				.Concat(Apply("DAMAGE", w, a))
				.Concat(Apply("BUFF_STAT", w, a, "stat=armor amount=0"))
				.Concat(Apply("GIVE_CARD", w, null, "card=ens_archer")).ToList();
			var collector = new ModificationsCollector(all);

			// first record per unit with a change; the zero buff and the card record drop out
			Assert.Equal(new[] { (w, 1), (a, -3) }, collector.FilterUniqUnits(null).Select(r => (r.target, r.delta)));
			Assert.Equal(new[] { w, a }, collector.FilterUniqUnits("", 1).Select(r => r.target));
			Assert.Equal(1002, collector.Filter("cards_given").Single().stat);
			// Both hits give a drain record and a hit record on stat 1, four in all.
			Assert.Equal(4, collector.Filter(null, 1).Count());

			// the unit's own drain heals once, and its hits on the archer
			Assert.Equal(-4, collector.Collapse(w, 1).delta);
			// Across the whole list the stat 1 deltas add up as 1 - 3 + 1 - 3 = -4.
			Assert.Equal(-4, all.Collapse(1).delta);

			var merged = all.SafeCollapse();
			Assert.Equal(new[] { (w, 1, 2), (a, 1, -6), (a, 6, 0), (w, 1002, 0) }, merged.Select(r => (r.target, r.stat, r.delta)));
			// SafeCollapse returns new merged records, so the list entries keep their own deltas.
			Assert.Equal(-3, all[1].delta);
		}

		[Fact]
		public void AbilityColorsByTag()
		{
			// Built only for its constructor, which resets the prefs and marks the config data
			// dirty so the lookups below read the shipped files.
			new Battle();
			Assert.Equal("<color=#e6b5bb>hit</color>", AbilityColorsHelper.Colorize("hit", "Attack"));
			Assert.Equal("hit", AbilityColorsHelper.Colorize("hit", "unknown"));
			Assert.True(AbilityManager.GetByIdClone("bloodlust", 1).IsHidden());
			Assert.False(AbilityManager.GetByIdClone("strike", 1).IsHidden());
			Assert.False(((Ability)null).IsHidden());
		}
	}
}
