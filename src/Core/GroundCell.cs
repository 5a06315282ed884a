using Terminus.Core.Helper;

namespace Terminus.Core
{
	public class GroundCell
	{
		public readonly IntVector2 pos;
		public bool obstacle;
		public bool heroCell;
		public Unit unit;

		public GroundCell(IntVector2 pos)
		{
			this.pos = pos;
		}

		/// <summary>
		/// No unit stands here and it is neither an obstacle nor a hero's cell.
		/// </summary>
		public bool isFree => unit == null && !obstacle && !heroCell;
	}
}
