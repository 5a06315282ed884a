using System.Collections.Generic;
using Terminus.Core;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// Units built once per card and level, so the views don't build them again.
	/// </summary>
	public sealed class UnitsCache
	{
		private readonly Dictionary<(string, int), Unit> _units = new Dictionary<(string, int), Unit>();

		/// <summary>
		/// Null for a card that is not a unit.
		/// </summary>
		public Unit Get(string techName, int level)
		{
			if (!ConfigDataProvider.IsUnit(techName))
			{
				return null;
			}
			if (!_units.TryGetValue((techName, level), out var unit))
			{
				_units[(techName, level)] = unit = CardFactory.CreateUnitFromScratch(techName, level);
			}
			return unit;
		}
	}
}
