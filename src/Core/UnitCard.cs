using System.Linq;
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

		/// <summary>
		/// A unit card needs a free start cell of the team; other cards can always be played.
		/// </summary>
		public bool CanUse(Team ownerTeam) =>
			preset.Type != CardPresetType.Unit || ownerTeam.startPositions.Any(p => ownerTeam.match.ground.IsFree(p));
	}
}
