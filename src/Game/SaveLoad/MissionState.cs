using System;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A mission's progress and the chest each difficulty gives.
	/// </summary>
	[Serializable]
	public sealed class MissionState
	{
		public string Id;
		public string NormalChest;
		public string MediumChest;
		public string HardChest;
	}
}
