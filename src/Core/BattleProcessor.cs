namespace Terminus.Core
{
	public static class BattleProcessor
	{
		/// <summary>
		/// Moves the unit off the cell it stands on, if any, and places it on the given cell.
		/// </summary>
		public static void ExecuteMove(Unit unit, GroundCell cell)
		{
			var from = unit.team?.match?.ground.GetCell(unit.pos);
			if (from != null && from.unit == unit)
				from.unit = null;
			cell.unit = unit;
			unit.pos = cell.pos;
		}
	}
}
