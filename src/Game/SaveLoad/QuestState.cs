/*
 * Serializable quest record: ids, a progress count, and completed and reward-collected flags.
 */
using System;

namespace Terminus.Game.SaveLoad
{
	[Serializable]
	public sealed class QuestState
	{
		public string Id;
		public string TechnicalName;
		public int Progress;
		public bool IsCompleted;
		public bool IsRewardCollected;
	}
}
