using Terminus.Core.Configs;

namespace Terminus.Core
{
	/// <summary>
	/// One card of a team's piles: its preset at a level.
	/// </summary>
	public class UnitCard
	{
		public string techName;
		public int level;
		public CardPreset preset;
	}
}
