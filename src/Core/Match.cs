namespace Terminus.Core
{
	/// <summary>
	/// One battle: the ground, the two teams and how many more cards of each kind may be played.
	/// </summary>
	public class Match
	{
		public Ground ground;
		public Team team1;
		public Team team2;
		public Team activeTeam;
		public int unitCardCanUseCount;
		public int supportCardCanUseCount;

		public Match(Ground ground, Team team1, Team team2)
		{
			this.ground = ground;
			this.team1 = team1;
			this.team2 = team2;
			activeTeam = team1;
			team1.match = team2.match = this;
			team1.opposite = team2;
			team2.opposite = team1;
		}
	}
}
