using System.Linq;
using System.Reflection;
using I2.Loc;
using Terminus.UI.ModalWindows;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Tests.Utility
{
	/// <summary>
	/// What the engine does from a scene file: objects with their serialized fields set.
	/// </summary>
	internal static class Scene
	{
		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go.AddComponent<T>();
		}

		public static T Set<T>(this T target, string field, object value)
		{
			var type = target.GetType();
			FieldInfo info = null;
			for (; info == null && type != null; type = type.BaseType)
				info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info.SetValue(target, value);
			return target;
		}

		/// <summary>
		/// The answer's button of the open message box that shows the description term.
		/// </summary>
		public static Button Answer(string description, string answer) =>
			Object.FindObjectsOfType<MessageBoxWindow>().Single(w => w.GetComponent<Localize>().Term == description)
				.transform.parent.GetComponentsInChildren<Button>().Single(b => b.GetComponent<Localize>().Term == answer);

		public static void Call(this object target, string method) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
	}
}
