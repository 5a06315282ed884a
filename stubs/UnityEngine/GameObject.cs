// Stand-in for the Unity engine (part GameObject): the hierarchy node holding components, with activation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal Scene sceneRef;
		[NonSerialized] Transform transformRef;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			sceneRef = SceneManager.GetActiveScene();
			Engine.Objects.Add(this);
			if (withTransform) Attach(new Transform());
		}

		public Transform transform => transformRef;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is stored here. Unity throws a UnityException when a tag is not defined in
		/// the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Scene scene => sceneRef;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transformRef?.parent == null || transformRef.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform t)
			{
				var old = transformRef;
				transformRef = t;
				if (old != null) { t.TakeOver(old); components[components.IndexOf(old)] = t; old.destroyed = true; return; }
				components.Insert(0, t);
				return;
			}
			components.Add(c);
		}

		internal void MoveToScene(Scene s)
		{
			sceneRef = s;
			foreach (Transform child in transform) child.gameObject.MoveToScene(s);
		}

		/// <summary>
		/// This stub silently ignores SetActive on a destroyed object. Unity throws a
		/// MissingReferenceException instead.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.HierarchyActivityChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed");
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent(r) == null && !(r == typeof(RectTransform) && transformRef is RectTransform)) AddComponent(r);
			if (type == typeof(Transform)) return transformRef;
			if (type.IsAbstract) throw new ArgumentException("Cannot add abstract component " + type.Name);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
		public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(includeInactive).OfType<T>().ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(includeInactive).Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive) => InParents(includeInactive).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => InParents(includeInactive).OfType<T>().ToArray();

		IEnumerable<Component> InChildren(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in components.ToArray()) if (!c.destroyed) yield return c;
			foreach (Transform child in transform)
				foreach (var c in child.gameObject.InChildren(includeInactive)) yield return c;
		}
		IEnumerable<Component> InParents(bool includeInactive)
		{
			for (var t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (var c in t.gameObject.components.ToArray()) if (!c.destroyed) yield return c;
		}

		public static GameObject Find(string name)
		{
			foreach (var go in Engine.Objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.transform.parent != null) continue;
				if (name.StartsWith("/") ? go.name == name.Substring(1) : go.name == name) return go;
				var path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				if (slash > 0 && go.name == path.Substring(0, slash))
				{
					var t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			if (name.Contains("/")) return null;
			return Engine.Objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.name == name);
		}


		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Engine.HierarchyActivityChanged(this, false);
			foreach (Transform child in transform.Children.ToArray()) child.gameObject.DestroyNow();
			for (int i = components.Count - 1; i >= 0; i--) Engine.DestroyComponent(components[i], false);
			transform.DetachFromParent();
			destroyed = true;
			Engine.Objects.Remove(this);
		}
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
