// Stand-in for the engine's PlayerPrefs (smallest form, kept in memory); the engine developer's version replaces it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public static string GetString(string key) => _values.TryGetValue(key, out var value) ? value : "";

		public static void SetString(string key, string value) => _values[key] = value;
	}
}
