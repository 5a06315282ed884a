using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class MissionsSequenceData
	{
		public List<string> Missions { get; set; }
		public List<string> Tutorial { get; set; }
		public List<string> TutorialStages { get; set; }
		public List<string> NoShuffleCardsOnStages { get; set; }

		/// <summary>
		/// The mission before the given one in Missions; null for the first or an unknown one.
		/// </summary>
		public string GetPrevMission(string missionId)
		{
			var index = Missions.IndexOf(missionId);
			return index > 0 ? Missions[index - 1] : null;
		}
	}
}
