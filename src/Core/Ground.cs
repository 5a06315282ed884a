using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core
{
	/// <summary>
	/// The battle grid: a box of cells from (0,0) to (width-1, height-1).
	/// </summary>
	public class Ground
	{
		readonly Dictionary<IntVector2, GroundCell> _cells = new Dictionary<IntVector2, GroundCell>();

		public Ground(int width, int height)
		{
			Bounds = new IntVectorBounds2(IntVector2.Zero, new IntVector2(width - 1, height - 1));
			foreach (var pos in IntRect.GetPositions(Bounds.Min, Bounds.Max))
				_cells[pos] = new GroundCell(pos);
		}

		public IntVectorBounds2 Bounds { get; }

		public IEnumerable<GroundCell> allCells => _cells.Values;

		/// <summary>
		/// Null outside the board.
		/// </summary>
		public GroundCell GetCell(IntVector2 pos)
		{
			_cells.TryGetValue(pos, out var cell);
			return cell;
		}

		public bool Contains(IntVector2 pos) => _cells.ContainsKey(pos);

		public bool IsFree(IntVector2 pos) => GetCell(pos)?.isFree == true;
	}
}
