/*
 * Checks the grid and helper types on their own: wave pathfinding over a Battle ground that has an
 * obstacle and an occupied cell, integer shapes and bounds, team id and slot ranges, rounding
 * policies and Range, bit mask helpers on int, and the Message and MessagePromise signal types.
 */
using System;
using System.Linq;
using Terminus.Core.Helper;
using Terminus.Core.Helper.Extensions;
using Terminus.Core.Helper.Shapes;
using Terminus.Core.PathFinder;
using Terminus.Core.TeamManagement;
using Xunit;
using static Terminus.Tests.Core.Battle;

namespace Terminus.Tests.Core
{
	public class GridTests
	{
		[Fact]
		public void WavePathfinderReachesFreeCellsAndWalksBack()
		{
			var b = new Battle();
			var unit = b.Add(b.team1, "ens_warrior", 0, 1);
			b.Add(b.team2, "ens_archer", 0, 2);
			b.ground.GetCell(V(1, 1)).obstacle = true;

			var area = WavePathfinder.GetReachableArea(unit.pos, 4, b.ground);

			// Lengths count steps from the start, which itself is left out. The enemy on (0,2) and
			// the obstacle push every route over row 0, so (1,2) would take 6 steps and is not
			// reached within 4.
			Assert.Equal(new[] { (V(0, 0), 1u), (V(1, 0), 2u), (V(2, 0), 3u), (V(2, 1), 4u), (V(3, 0), 4u) },
				area.GetPoints().OrderBy(p => p.length).ThenBy(p => p.position.x).Select(p => (p.position, p.length)));
			Assert.Equal(new[] { V(0, 1), V(0, 0), V(1, 0), V(2, 0), V(2, 1) },
				WavePathfinder.GetPath(unit.pos, V(2, 1), area).Select(p => p.position));
			// A target outside the area gives a path made of the start alone, at length 0.
			Assert.Equal(new PathPoint(unit.pos, 0), WavePathfinder.GetPath(unit.pos, V(5, 2), area).Single());
			Assert.True(WavePathfinder.GetReachableArea(unit.pos, 0, b.ground).IsEmpty());
		}

		[Fact]
		public void Shapes()
		{
			var rect = new IntRect(V(0, 0), V(1, 2));
			// The max corner is included, so 2 by 3 gives 6 positions and (1,2) is inside.
			Assert.Equal(new[] { V(0, 0), V(0, 2), V(1, 2), V(1, 0) }, rect.GetCorners());
			Assert.Equal((6, true, false), (rect.GetPositions().Count(), rect.Contains(V(1, 2)), rect.Contains(V(2, 0))));

			var rhombus = new IntRhombus(V(1, 1), 2);
			// Radius 2 around (1,1) covers 1 + 4 + 8 = 13 cells; (2,2) is 2 steps away and (3,2)
			// is 3.
			Assert.Equal((13, true, false), (rhombus.GetPositions().Count(), rhombus.Contains(V(2, 2)), rhombus.Contains(V(3, 2))));
			Assert.Empty(IntRhombus.GetPositions(V(0, 0), -1));

			var cross = new IntCross(V(0, 0), new IntBounds(1, 2));
			Assert.Equal(8, cross.GetPositions().Count());
			Assert.False(new IntCross(V(0, 0), new IntBounds(0, 2)).Contains(V(0, 9)));
			// The center and the diagonal (1,1) are outside the cross, while (0,-2) on an arm is
			// inside.
			Assert.Equal((false, false, true), (cross.Contains(V(0, 0)), cross.Contains(V(1, 1)), cross.Contains(V(0, -2))));

			var frame = new IntFrame(V(0, 0), 1, 1);
			Assert.Equal((24, false, true), (frame.GetPositions().Count(), frame.Contains(V(0, 0)), frame.Contains(V(2, -2))));
			Assert.Equal(25, new IntFrame(V(0, 0), 0, 2).GetPositions().Count());

			var bounds = new IntVectorBounds2(V(0, 0), V(2, 2)).Enclose(V(5, -1));
			// Enclose widens the bounds only where the point falls outside: x up to 5 and y down
			// to -1.
			Assert.Equal((V(0, -1), V(5, 2)), (bounds.Min, bounds.Max));
			var determined = IntVectorBounds2.Determine(V(3, 1), V(0, 4));
			// Determine sorts each component, so (3,1) and (0,4) give min (0,1) and max (3,4).
			Assert.Equal((V(0, 1), V(3, 4)), (determined.Min, determined.Max));
			// x 1 fits 0..3, but y 4 does not.
			Assert.False(new IntBounds(0, 3).ContainsComponents(V(1, 4)));
		}

		[Fact]
		public void TeamSlotRanges()
		{
			// Team ids run from 1 up to at least 3, unit slots up to at least 6, and card slots up
			// to at least 5; 0 is invalid for all three.
			Assert.Equal(new[] { false, true, true, false }, new byte[] { 0, 1, 3, 4 }.Select(i => i.IsValidTeamId()));
			Assert.Equal(new[] { false, true, false }, new byte[] { 0, 6, 7 }.Select(i => i.IsValidTeamUnitsSlotId()));
			Assert.Equal(new[] { false, true, false }, new byte[] { 0, 5, 6 }.Select(i => i.IsValidTeamCardsSlotId()));
		}

		[Fact]
		public void RangesAndRoundingPolicies()
		{
			// The default rounds halves to even (2.5 to 2, 3.5 to 4), None cuts toward zero, Floor
			// takes -2.5 to -3, and Ceiling takes 2.1 to 3.
			Assert.Equal(new[] { 2, 4, 2, -2, -3, 3 }, new[]
			{
				2.5.RoundToInt32(), 3.5.RoundToInt32(), 2.7.RoundToInt32(IntRoundingPolicy.None),
				(-2.7).RoundToInt32(IntRoundingPolicy.None), (-2.5f).RoundToInt32(IntRoundingPolicy.Floor), 2.1f.RoundToInt32(IntRoundingPolicy.Ceiling)
			});
			// A policy value outside the enum throws instead of picking a default.
			Assert.Throws<ArgumentOutOfRangeException>(() => 1.0.Round((IntRoundingPolicy)9));

			// Reversed ends 5 and 1 come out as 1..8 after extending to 8.
			var extended = new Range<float>(5, 1).Extend(8);
			Assert.Equal((1f, 8f), (extended.Min, extended.Max));
			// Encloses leaves out both ends and Contains keeps them.
			Assert.Equal((false, true, true), (new Range<int>(1, 3).Encloses(1), new Range<int>(1, 3).Encloses(2), new Range<int>(1, 3).Contains(3)));
			var r = new Range<float>(10, 20);
			// Over 10..20, 12 normalizes to (12 - 10) / 10 = 0.2, 0.2 maps back to 12, and 25
			// clamps to 20.
			Assert.Equal((0.2f, 12f, 20f), (r.Normalize(12), r.Denormalize(0.2f), r.Clamp(25)));
			Assert.Equal((8f, 2f, 2f), ((-3f).GetAbsDelta(5), 3f.GetAbsDelta(5), (-5f).GetAbsDelta(-3)));
			Assert.Equal(("3", "1..5"), (new Range<int>(3).ToString(), new Range<int>(1, 5).ToString()));
		}

		[Fact]
		public void IntFlags()
		{
			// Arguments are masks, not bit numbers. 5 is 101 in binary, so mask 4 is set, an empty
			// mask counts as not set, and mask 6 shares the 4 bit, which makes NotSet false.
			Assert.Equal((true, false, false, true), (5.Get(4), 5.Get(0), 5.NotSet(6), 5.NotSet(2)));
			Assert.Equal((7, 5, 5), (5.Set(2), 7.Clear(2), 7.Set(2, false)));
			Assert.Equal(new[] { 1, 4 }, 5.GetFlags());
			// The sign bit of -1 comes last as int.MinValue.
			Assert.Equal(int.MinValue, (-1).GetFlags().Last());
			Assert.Equal((true, false, false), (4.IsSingle(), 6.IsSingle(), 0.IsSingle()));
		}

		[Fact]
		public void MessagesAndPromises()
		{
			var message = new Message();
			message.Send();
			var promise = new MessagePromise(message);
			// The send made before the promise exists is not counted, but this one is.
			message.Send();
			Assert.True(promise.IsReceived);
			promise.Reset();
			message.Send();
			// After Reset, later sends no longer mark the promise.
			Assert.False(promise.IsReceived);

			var valued = new Message<int>();
			var first = new MessagePromise<int>(valued);
			valued.Send(3);
			valued.Send(4);
			// The promise keeps the first value, 3, and ignores the second.
			Assert.Equal((true, 3), (first.IsReceived, first.Result));

			var pair = new Message<string, int>();
			string got = null;
			pair.Receive += (s, i) => got = s + i;
			pair.Send("a", 1);
			Assert.Equal("a1", got);
		}
	}
}
