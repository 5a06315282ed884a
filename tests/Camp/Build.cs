using System.IO;
using System.Reflection;
using UnityEngine;

namespace Terminus.Tests.Camp
{
	/// <summary>
	/// What the engine does from a scene: objects under an inactive root get their serialized
	/// fields set, then the root is activated.
	/// </summary>
	internal static class Build
	{
		public static void Reset()
		{
			var prefs = Path.Combine(Path.GetTempPath(), "camp-prefs.json");
			File.Delete(prefs);
			EngineHost.PlayerPrefsPath = prefs;
			EngineHost.Reset();
			Terminus.Game.ConfigDataProvider.SetDataIsDirty();
		}

		public static T Add<T>(Component parent, string name) where T : Component => Add<T>(parent.gameObject, name);

		public static T Add<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}

		public static T Get<T>(this object target, string field) =>
			(T) target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}
