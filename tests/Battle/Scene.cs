/*
 * Small helpers shared by the battle tests through using static. Go and Add create RectTransform
 * objects, optionally parented and inactive; the extensions fake pointer clicks and read a
 * CanvasGroup's alpha.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Terminus.Tests.Battle
{
	/// <summary>
	/// What the engine does from a scene file: objects with their serialized fields set, then activated.
	/// </summary>
	internal static class Scene
	{
		public static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			go.AddComponent<RectTransform>();
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
			Go(name, parent, active).AddComponent<T>();

		public static PointerEventData Pointer => new PointerEventData(EventSystem.current);

		public static void Click(this Button button) => button.OnPointerClick(Pointer);

		/// <summary>
		/// An object without a CanvasGroup counts as fully opaque, alpha 1.
		/// </summary>
		public static float Alpha(this GameObject go) => go.GetComponent<CanvasGroup>()?.alpha ?? 1f;

		public static float Alpha(this Component c) => c.gameObject.Alpha();

		/// <summary>
		/// With no CanvasGroup the null result is not equal to 0, so an active object counts as
		/// visible.
		/// </summary>
		public static bool Visible(this GameObject go) => go.activeInHierarchy && go.GetComponent<CanvasGroup>()?.alpha != 0f;
	}
}
