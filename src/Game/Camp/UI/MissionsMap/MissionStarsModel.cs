/*
 * Holds a mission's star counts per difficulty. Total sums the three counts, Any and None test
 * whether that sum is non-zero, and the implicit int conversion returns Total.
 */
namespace Terminus.Game.Camp.UI.MissionsMap
{
	public struct MissionStarsModel
	{
		public int Normal;
		public int Medium;
		public int Hard;

		public int Total
		{
			get { return Normal + Medium + Hard; }
		}

		public bool Any
		{
			get { return Total != 0; }
		}

		public bool None
		{
			get { return !Any; }
		}

		public MissionStarsModel(int normal, int medium = 0, int hard = 0)
		{
			Normal = normal;
			Medium = medium;
			Hard = hard;
		}

		public static implicit operator int(MissionStarsModel m)
		{
			return m.Total;
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}", nameof(Normal), Normal, nameof(Medium), Medium, nameof(Hard), Hard, nameof(Total), Total);
		}
	}
}
