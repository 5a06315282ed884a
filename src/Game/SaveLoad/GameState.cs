using System.Collections.Generic;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// The in-memory save of the whole player, filled from the server and read by the screens.
	/// </summary>
	public class GameState
	{
		public int Gold { get; set; }
		public int Supplies { get; set; }
		public int GoldCollected { get; set; }
		public bool IsGoldLimitNotificationShown { get; set; }
		public int? MissionsMapPage { get; set; }
		public List<CardState> Cards { get; set; } = new List<CardState>();
		public List<string> UnitsDeck { get; set; } = new List<string>();
		public List<string> CardsDeck { get; set; } = new List<string>();
		public List<ChestState> Chests { get; set; } = new List<ChestState>();
		public List<MissionState> Missions { get; set; } = new List<MissionState>();
		public List<QuestState> Quests { get; set; } = new List<QuestState>();

		/// <summary>
		/// One more chest fills the chest slots.
		/// </summary>
		public bool IsChestsNearLimit => Chests.Count >= ConfigDataProvider.General.MaxStoredChests - 1;

		/// <summary>
		/// The mission's state; a mission the player has no record of gets a fresh one.
		/// </summary>
		public MissionState GetMissionState(string missionId)
		{
			var mission = Missions.Find(m => m.Id == missionId);
			if (mission == null)
			{
				Missions.Add(mission = new MissionState { Id = missionId });
			}
			return mission;
		}
	}
}
