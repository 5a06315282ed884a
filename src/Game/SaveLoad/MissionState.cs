/*
 * Serializable mission progress: stars, fulfilled challenge ids and a chest for each difficulty.
 * IsFulfilled picks the challenge list that matches the difficulty.
 */
using System;
using System.Collections.Generic;
using Terminus.Core.Configs;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A mission's progress and the chest each difficulty gives.
	/// </summary>
	[Serializable]
	public sealed class MissionState
	{
		public string Id;
		public bool IsNew;
		public int NormalStars;
		public int MediumStars;
		public int HardStars;
		public int UnlockedMissionStars;
		public MissionDifficulty? UnlockedDifficulty;
		public List<string> NormalChallenges = new List<string>();
		public List<string> MediumChallenges = new List<string>();
		public List<string> HardChallenges = new List<string>();
		public string NormalChest;
		public string MediumChest;
		public string HardChest;

		public bool IsFulfilled(MissionDifficulty difficulty, string challengeId)
		{
			// Any difficulty other than Normal or Medium falls through to the Hard list.
			var challenges = difficulty == MissionDifficulty.Normal ? NormalChallenges
				: difficulty == MissionDifficulty.Medium ? MediumChallenges : HardChallenges;
			// The null check covers a list set to null after construction; an id not in the list
			// gives false.
			return challenges != null && challenges.Contains(challengeId);
		}
	}
}
