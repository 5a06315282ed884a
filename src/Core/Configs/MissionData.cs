/*
 * A mission's config: scene, battlefield, music, tutorial deck overrides, enemy hero and one stage
 * per difficulty. GetStageData maps a MissionDifficulty to the matching stage property, so Medium
 * returns Medium, and that is null if the config left it unset.
 */
using System;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class MissionData
	{
		public string Id { get; set; }
		public int? Comics { get; set; }
		public string SceneName { get; set; }
		public string BattleField { get; set; }
		public string MusicTheme { get; set; }
		public string TutorialPlayerDeckOverrideDeck { get; set; }
		public string TutorialPlayerDeckOverrideStage { get; set; }
		public string EnemyHero { get; set; }
		public MissionStageData Normal { get; set; }
		public MissionStageData Medium { get; set; }
		public MissionStageData Hard { get; set; }

		public MissionStageData GetStageData(MissionDifficulty difficulty)
		{
			switch (difficulty)
			{
				case MissionDifficulty.Normal:
					return Normal;
				case MissionDifficulty.Medium:
					return Medium;
				case MissionDifficulty.Hard:
					return Hard;
				// Only a value outside the enum, such as a cast int, reaches this branch.
				default:
					throw new ArgumentOutOfRangeException(nameof(difficulty), difficulty, null);
			}
		}
	}
}
