namespace Terminus.Game.Camp.UI.MissionsMap
{
	/// <summary>
	/// One challenge of a mission stage and whether the player has fulfilled it.
	/// </summary>
	public sealed class MissionChallengeModel
	{
		public readonly string Id;
		public readonly bool IsFulfilled;

		public MissionChallengeModel(string id, bool isFulfilled)
		{
			Id = id;
			IsFulfilled = isFulfilled;
		}
	}
}
