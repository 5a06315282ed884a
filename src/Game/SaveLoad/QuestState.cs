using System;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A quest the player holds: its progress towards the goal and whether its reward is taken.
	/// </summary>
	[Serializable]
	public class QuestState
	{
		public string Id;
		public string TechnicalName;
		public int Progress;
		public bool IsCompleted;
		public bool IsRewardCollected;
	}
}
