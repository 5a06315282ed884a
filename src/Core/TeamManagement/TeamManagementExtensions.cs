/*
 * Defines the valid id ranges for teams and for their unit and card slots, and checks bytes
 * against them.
 */
namespace Terminus.Core.TeamManagement
{
	using Terminus.Core.Helper;

	public static class TeamManagementExtensions
	{
		public static readonly Range<byte> TeamIdRange = new Range<byte>(1, 3);
		public static readonly Range<byte> TeamSlotUnitsIdRange = new Range<byte>(1, 6);
		public static readonly Range<byte> TeamSlotCardsIdRange = new Range<byte>(1, 5);


		/// <summary>
		/// Both ends are included, so team ids 1 to 3 pass and 0 does not.
		/// </summary>
		public static bool Contains(this Range<byte> range, byte value) =>
			range.Min <= value && value <= range.Max;

		public static bool IsValidTeamId(this byte teamId) =>
			TeamIdRange.Contains(teamId);

		public static bool IsValidTeamUnitsSlotId(this byte teamUnitSlotId) =>
			TeamSlotUnitsIdRange.Contains(teamUnitSlotId);

		public static bool IsValidTeamCardsSlotId(this byte teamCardSlotId) =>
			TeamSlotCardsIdRange.Contains(teamCardSlotId);
	}
}
