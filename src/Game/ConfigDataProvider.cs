using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Terminus.Core;
using Terminus.Core.Configs;
using UnityEngine;

namespace Terminus.Game
{
	/// <summary>
	/// Serves the configs cached in PlayerPrefs under their title-data keys.
	/// </summary>
	public static class ConfigDataProvider
	{
		static Dictionary<string, CardPreset> _cards;
		static Dictionary<string, ClassPreset> _classes;
		static Dictionary<string, Ability> _abilities;

		public static void SetDataIsDirty()
		{
			_cards = null;
			_classes = null;
			_abilities = null;
		}

		static Dictionary<string, T> Load<T>(string key, System.Func<T, string> id)
		{
			var text = PlayerPrefs.GetString(key);
			var list = string.IsNullOrEmpty(text) ? new List<T>() : JsonConvert.DeserializeObject<List<T>>(text);
			return list.ToDictionary(id);
		}

		static T Find<T>(ref Dictionary<string, T> cache, string key, System.Func<T, string> id, string name) where T : class
		{
			if (cache == null)
				cache = Load(key, id);
			return name != null && cache.TryGetValue(name, out var value) ? value : null;
		}

		public static CardPreset GetCardPreset(string techName) => Find(ref _cards, "Cards", c => c.TechName, techName);

		public static ClassPreset GetClassPreset(string id) => Find(ref _classes, "Classes", c => c.Id, id);

		public static Ability GetAbility(string id) => Find(ref _abilities, "Abilities", a => a.Id, id);
	}
}
