/*
 * Holds the player's session state as plain settable properties, plus two private maps from
 * Building to its event offer and to its running job. Those maps are reached only through the
 * Create and Get pairs: Create stores a fresh state under the building, replacing any earlier one,
 * and Get returns null for a building with none. GetMissionState instead creates and stores a
 * mission state on its first request.
 */
using System;
using System.Collections.Generic;
using Terminus.Core.Configs;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// The in-memory save of the whole player: filled from the server payload at login and read by the screens.
	/// </summary>
	public sealed class GameState
	{
		private readonly Dictionary<Building, BuildingEventState> _buildingEvents = new Dictionary<Building, BuildingEventState>();
		private readonly Dictionary<Building, BuildingJobState> _buildingJobs = new Dictionary<Building, BuildingJobState>();

		public bool IsMaintenance { get; set; }
		public TimeSpan EndMaintenance { get; set; }
		public bool IsLowVersion { get; set; }
		public bool ValidUser { get; set; }

		public int Tutorial { get; set; }
		public bool IsCardsUpgradeTutorialShown { get; set; }
		public bool IsCardsCollectionTutorialShown { get; set; }
		public int Comics { get; set; }
		public int Final { get; set; }
		public bool PvpTutorialShown { get; set; }
		public int LoginRewardReceived { get; set; }

		public int Gold { get; set; }
		public int Strix { get; set; }
		public int Fame { get; set; }
		public int Flasks { get; set; }
		public int ChestTokens { get; set; }
		public int Supplies { get; set; }
		public bool IsGoldLimitNotificationShown { get; set; }
		public int? MissionsMapPage { get; set; }
		public int GoldCollected { get; set; }
		public int OpenedDailyChestsCount { get; set; }
		public int DailyQuestsRefreshTokens { get; set; }
		public DateTime NextDailyQuestRefreshTokenReady { get; set; }
		public ExpCardsCount Exp { get; set; }

		public DateTime SuppliesFullRestore { get; set; }
		public DateTime NextEventStart { get; set; }
		public DateTime DailyChestReady { get; set; }
		public DateTime DailyQuestReady { get; set; }

		/// <summary>
		/// Starts as an empty player so that Player.Id can be set right after construction, as
		/// GameStateManager does.
		/// </summary>
		public PlayerState Player { get; set; } = new PlayerState();
		public string PlayerLeague { get; set; }
		public bool PlayerLeaguePending { get; set; }
		public int PlayerLeagueStars { get; set; }
		public int PlayerLeagueStarsPending { get; set; }

		public List<string> UnitsDeck { get; set; } = new List<string>();
		public List<string> CardsDeck { get; set; } = new List<string>();
		public List<CardState> Cards { get; set; } = new List<CardState>();
		public List<ChestState> Chests { get; set; } = new List<ChestState>();
		public List<MissionState> Missions { get; set; } = new List<MissionState>();
		/// <summary>
		/// Unlike the lists above and below, this starts null until it is set.
		/// </summary>
		public PlayerState[] Opponents { get; set; }
		public List<QuestState> Quests { get; set; } = new List<QuestState>();
		/// <summary>
		/// Also null until it is set, since it has no initializer.
		/// </summary>
		public ShopState Shop { get; set; }

		public string CurrentMatchId { get; set; }
		public int CurrentMineLevel { get; set; }
		public int CurrentMineRateLevel { get; set; }
		public string TokensChestTechnicalName { get; set; }

		/// <summary>
		/// One more chest fills the chest slots.
		/// </summary>
		public bool IsChestsNearLimit => Chests.Count >= Game.ConfigDataProvider.General.MaxStoredChests - 1;

		/// <summary>
		/// The state of a mission by id; a mission the player has no state for yet gets a new one.
		/// </summary>
		public MissionState GetMissionState(string missionId)
		{
			// Linear search by id; if ids repeat, the first match wins.
			var mission = Missions.Find(m => m.Id == missionId);
			if (mission == null)
			{
				mission = new MissionState { Id = missionId };
				// Because the new state is stored, a second call with the same id returns this
				// same object with its fields kept.
				Missions.Add(mission);
			}

			return mission;
		}

		public BuildingEventState CreateBuildingEvent(Building building)
		{
			// The assignment both stores and returns the new state; an earlier event for the
			// building is replaced, not merged.
			return _buildingEvents[building] = new BuildingEventState();
		}

		public BuildingEventState GetBuildingEvent(Building building)
		{
			// Gives null, not an exception, when the building has no event.
			return _buildingEvents.TryGetValue(building, out var e) ? e : null;
		}

		/// <summary>
		/// Starts the building's job (the mine's gold run) at start; a new job replaces the old one.
		/// </summary>
		public BuildingJobState CreateBuildingJob(Building building, DateTime start, DateTime? finish = null)
		{
			return _buildingJobs[building] = new BuildingJobState { Start = start, Finish = finish };
		}

		public BuildingJobState GetBuildingJob(Building building)
		{
			return _buildingJobs.TryGetValue(building, out var job) ? job : null;
		}
	}
}
