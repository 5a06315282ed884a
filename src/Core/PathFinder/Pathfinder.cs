/*
 * Finds the cells a unit can reach on a grid with four-way moves, and the path to one of them.
 * GetReachableArea spreads breadth-first through free ground cells and stores each cell's step
 * count. GetPath then walks back from the target through neighbours with smaller counts until it
 * reaches the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Terminus.Core.Helper;


namespace Terminus.Core.PathFinder
{
	public static class PathfindingExtensions
	{
	    /// <summary>
	    /// Order is up, right, down, left. GetPath takes the first neighbour in this order with a
	    /// smaller count, so this order decides between equally short paths.
	    /// </summary>
	    private static readonly IntVector2[] NeighbourDirections = new[]
		{
			IntVector2.Up,
			IntVector2.Right,
			-IntVector2.Up,
			-IntVector2.Right
		};

		public static IEnumerable<IntVector2> GetNeighbours(this IntVector2 v)
		{
			foreach (var c in NeighbourDirections)
			{
				yield return v + c;
			}
		}
	}


	public struct PathPoint
	{
		public IntVector2 position { get; private set; }
		public uint       length   { get; private set; }

		public PathPoint(IntVector2 position, uint length) : this()
		{
			this.position = position;
			this.length   = length;
		}

		public override string ToString() =>
			$"Position: {position}, PathLength: {length}";

		public static bool operator ==(PathPoint a, PathPoint b) =>
			a.position == b.position && a.length == b.length;

		public static bool operator !=(PathPoint a, PathPoint b) =>
			!(a == b);
	}


	public class ReachableArea
	{
		private readonly Dictionary<IntVector2, uint> _points;

		public ReachableArea(Dictionary<IntVector2, uint> points)
		{
			_points = points;
		}

		public bool Contains(IntVector2 position) =>
			_points.ContainsKey(position);

		public void Add(IntVector2 pos, uint length)
		{
			_points[pos] = length;
		}

		public bool IsEmpty() =>
			!_points.Any();

		public IEnumerable<IntVector2> GetPositions() =>
			_points.Keys;

		public IEnumerable<PathPoint> GetPoints() =>
			_points.Select(pair => new PathPoint(pair.Key, pair.Value));

		/// <summary>
		/// Throws for positions outside the area, as a dictionary lookup does, so check Contains
		/// first.
		/// </summary>
		public PathPoint this[IntVector2 position] =>
			new PathPoint(position, _points[position]);

		public void AddSelf(Unit unit)
		{
			// Length 0 lets GetPath step onto the unit's own cell and stop there.
			this.Add(unit.pos, 0);
		}
	}

	public class WavePathfinder
	{
		public static ReachableArea GetReachableArea(IntVector2 startPosition, uint maxStride, Ground ground)
		{
			Dictionary<IntVector2, uint> reachables = new Dictionary<IntVector2, uint>();
			uint length = 1;
			List<IntVector2> wave = new List<IntVector2>();
			List<IntVector2> bufferWave = new List<IntVector2>();


			foreach (IntVector2 pos in startPosition.GetNeighbours())
			{
				if (ground.Contains(pos))
				{
					if(ground.IsFree(pos))
						wave.Add(pos);
				}
			}
			;

			// Each pass records the current wave at the current length and gathers unvisited free
			// neighbours into the next wave. With maxStride 2, cells one step away get 1, cells
			// two steps away get 2, and the loop ends at length 3; a maxStride of 0 gives an empty
			// area.
			while (length <= maxStride && wave.Any())
			{
				foreach (var pos in wave)
				{
					reachables[pos] = length;
					foreach (var ppos in pos.GetNeighbours())
						if (ground.Contains(ppos) && ground.IsFree(ppos) && !reachables.ContainsKey(ppos) && !bufferWave.Contains(ppos))
							bufferWave.Add(ppos);
				}
				++length;
				// The old wave is cleared before the swap so it can be reused as the next buffer.
				wave.Clear();
				var tmp = wave;
				wave = bufferWave;
				bufferWave = tmp;
			}

			return new ReachableArea(reachables);
		}

	    public static List<PathPoint> GetPath(IntVector2 fromPosition, IntVector2 toPosition, ReachableArea reachableArea)
	    {
	        if (!reachableArea.Contains(toPosition))
	        {
                // An unreachable target yields only the start point.
                return new List<PathPoint>(){ new PathPoint(fromPosition, 0)};
	        }

		    List<PathPoint> points = new List<PathPoint>();
		    PathPoint fromPoint = new PathPoint(fromPosition, 0);
		    PathPoint current = reachableArea[toPosition];
			while (true)
		    {
				points.Add(current);
			    if (current == fromPoint)
			    {
					break;
			    }

			    PathPoint next = current;
                foreach (IntVector2 pos in current.position.GetNeighbours())
                {
					if (reachableArea.Contains(pos))
					{
						var neighbour = reachableArea[pos];
						if (neighbour.length < current.length)
						{
							next = neighbour;
							break;
						}
					}

					// A neighbour at the start position sets next to the start point, though a
					// later neighbour in the area with a smaller count still replaces it.
					if(pos == fromPosition)
						next = fromPoint;
				}

				// Если некуда двигаться, то точно ошибка алгоритма
			    if (next == current)
			    {
					// The partial chain is returned reversed, so it starts at the cell where the
					// walk stopped.
					points.Reverse();
					return points;
				}

			    current = next;
			}


		    // Points were gathered from the target back to the start, so reversing puts the start
		    // first.
		    points.Reverse();

			return points;
	    }
	}
}
