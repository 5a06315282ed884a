/*
 * Builds a flat view model of one mission for the missions map by combining the saved mission
 * progress, the map assets and the mission config. The id-based For overload looks up the saved
 * state and passes it to the state-based overload. That overload fills per-difficulty costs,
 * chests and challenge lists, then derives the mission type from the assets. GetChest returns one
 * of the three chest strings, chosen by difficulty.
 */
using System;
using System.Linq;
using Terminus.AssetsManagement;
using Terminus.Core.Configs;
using Terminus.Game.SaveLoad;
using JetBrains.Annotations;
using UnityEngine;

namespace Terminus.Game.Camp.UI.MissionsMap
{
	public sealed class MissionModel
	{
		[NotNull] public string Id;
		public bool IsHidden;
		public bool IsNew;
		public bool IsQuestMission;
		public MissionStarsModel Stars;
		[CanBeNull] public Sprite Icon;
		[CanBeNull] public Sprite BossTemper;
		public MissionType MissionType;
		[CanBeNull] public MissionDifficulty? UnlockedDifficulty;
		[CanBeNull] public MissionStarsModel? UnlockedMissionStars;

		public int NormalCost;
		public int MediumCost;
		public int HardCost;

		public string NormalChest;
		public string MediumChest;
		public string HardChest;

		public int? Comics { get; set; }

		[NotNull] public MissionChallengeModel[] NormalChallenges;
		[NotNull] public MissionChallengeModel[] MediumChallenges;
		[NotNull] public MissionChallengeModel[] HardChallenges;

		[CanBeNull]
		public string GetChest(MissionDifficulty missionDifficulty)
		{
			switch (missionDifficulty)
			{
				case MissionDifficulty.Normal: return NormalChest;
				case MissionDifficulty.Medium: return MediumChest;
				case MissionDifficulty.Hard: return HardChest;
				default:
					// Only the three listed difficulties are handled; any other enum value throws,
					// with the value's name as the message.
					throw new NotImplementedException(missionDifficulty.ToString());
			}
		}

		[NotNull]
		public static MissionModel For([NotNull] string missionId, [NotNull] GameState game,
			MissionsSequenceData missionsSequence = null)
		{
			return For(game.GetMissionState(missionId), missionsSequence);
		}

		[NotNull]
		public static MissionModel For([NotNull] MissionState missionState,
			MissionsSequenceData missionsSequence = null)
		{
			missionsSequence = missionsSequence ?? ConfigDataProvider.GetMissionsSequenceData();

			var missionId = missionState.Id;
			var mapMissionAssets = AssetsProvider.GetMapMissionAssets(missionId);
			var missionConfig = ConfigDataProvider.GetMissionData(missionId);
			// Builds the challenge list for one difficulty in stage config order, pairing each
			// challenge id with whether the saved state marks it fulfilled for that difficulty.
			Func<MissionDifficulty, MissionChallengeModel[]> createChallenges = missionDifficulty =>
			{
				return missionConfig.GetStageData(missionDifficulty).Challenges.Select(challengeId =>
					new MissionChallengeModel(challengeId, missionState.IsFulfilled(missionDifficulty, challengeId))).ToArray();
			};

			var model = new MissionModel
			{
				Id = missionId,
				Icon = mapMissionAssets.PortraitSprite,
				BossTemper = mapMissionAssets.TemperSprite,
				Stars = new MissionStarsModel(missionState.NormalStars, missionState.MediumStars, missionState.HardStars),
				IsNew = missionState.IsNew,
				UnlockedMissionStars = missionState.IsNew ? new MissionStarsModel(missionState.UnlockedMissionStars) : (MissionStarsModel?)null,
				UnlockedDifficulty = missionState.UnlockedDifficulty,
				NormalCost = ConfigDataProvider.GetMissionSuppliesPrice(missionId, MissionDifficulty.Normal),
				MediumCost = ConfigDataProvider.GetMissionSuppliesPrice(missionId, MissionDifficulty.Medium),
				HardCost = ConfigDataProvider.GetMissionSuppliesPrice(missionId, MissionDifficulty.Hard),
				NormalChallenges = createChallenges(MissionDifficulty.Normal),
				MediumChallenges = createChallenges(MissionDifficulty.Medium),
				HardChallenges = createChallenges(MissionDifficulty.Hard),
				NormalChest = missionState.NormalChest,
				MediumChest = missionState.MediumChest,
				HardChest = missionState.HardChest,
				Comics = missionConfig.Comics,
			};
			// This is set after the initializer because it reads BossTemper: a mission whose
			// assets supply a temper sprite is Boss, any other is Common.
			model.MissionType = model.BossTemper != null ? MissionType.Boss : MissionType.Common;
			return model;
		}
	}
}
