using System.Collections.Generic;
using UnityEngine;

namespace Terminus.AssetsManagement
{
	/// <summary>
	/// The sprites the screens show, by game id. Which sprites a mission has is listed in
	/// Resources/Assets/MapMissions; the sprites are loaded from Resources.
	/// </summary>
	public static class AssetsProvider
	{
		private static Dictionary<string, Dictionary<string, string>> _mapMissions;

		public static MapMissionAssets GetMapMissionAssets(string missionId)
		{
			if (_mapMissions == null)
			{
				_mapMissions = Utility.JsonUtility.Parse<Dictionary<string, Dictionary<string, string>>>(
					Resources.Load<TextAsset>("Assets/MapMissions").text);
			}

			_mapMissions.TryGetValue(missionId, out var paths);
			return new MapMissionAssets
			{
				PortraitSprite = Load(paths, "Portrait"),
				TemperSprite = Load(paths, "Temper"),
			};
		}

		public static Sprite GetCardCategoryBig(string categoryName)
		{
			return Resources.Load<Sprite>("Cards/CategoryBig/" + categoryName);
		}

		public static Sprite GetCardImage(string technicalName)
		{
			return Resources.Load<Sprite>("Cards/Image/" + technicalName);
		}

		private static Sprite Load(Dictionary<string, string> paths, string key)
		{
			return paths != null && paths.TryGetValue(key, out var path) ? Resources.Load<Sprite>(path) : null;
		}
	}
}
