using System;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// An event building's offer: its reward slots, how many were taken and when it renews.
	/// </summary>
	public sealed class BuildingEventState
	{
		public int Opened;
		public TrophyState[] Rewards;
		public DateTime NextUpdate;
	}
}
