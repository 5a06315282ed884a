// Stand-in for the Unity engine (part Engine): the player loop, messages, coroutines and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> PendingDestroy = new List<Object>();
		internal static readonly List<(float time, Object obj)> DelayedDestroy = new List<(float, Object)>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// The engine's messages: the most derived method of that name without parameters, whatever its access.
		static MethodInfo Message(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return messages[(type, name)] = m;
		}

		internal static void Send(Component c, string name)
		{
			var m = Message(c.GetType(), name);
			if (m == null) return;
			try
			{
				var result = m.Invoke(c, null);
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException, c); }
		}
		internal static void Awaken(Component c)
		{
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (!c.destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) SetLive(b, true);
		}

		internal static void SetLive(Behaviour b, bool value)
		{
			if (b.live == value) return;
			b.live = value;
			if (!value && b is MonoBehaviour mb && !mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
			Send(b, value ? "OnEnable" : "OnDisable");
		}

		internal static void HierarchyActivityChanged(GameObject go, bool nowActive)
		{
			if (nowActive)
			{
				if (!go.activeInHierarchy) return;
				foreach (var c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Awaken(c);
			}
			else foreach (var c in go.components.ToArray()) if (c is Behaviour b) SetLive(b, false);
			foreach (Transform child in go.transform) if (child.gameObject.activeSelf) HierarchyActivityChanged(child.gameObject, nowActive);
		}

		internal static void DestroyComponent(Component c, bool detach)
		{
			if (c.destroyed) return;
			if (c is Transform && detach) { c.gameObject.DestroyNow(); return; }
			if (c is Behaviour b) SetLive(b, false);
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
			if (detach) c.gameObject.components.Remove(c);
		}

		static IEnumerable<Behaviour> LiveBehaviours() =>
			Objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>().ToArray();

		/// <summary>
		/// Unlike Unity's player loop, this frame never sends FixedUpdate or OnGUI and runs no
		/// physics or rendering.
		/// </summary>
		internal static void RunFrame()
		{
			Time.Advance();
			foreach (var b in LiveBehaviours())
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
			foreach (var b in LiveBehaviours())
				if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			RunCoroutines(false);
			foreach (var b in LiveBehaviours())
				if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in DelayedDestroy.Where(d => d.time <= Time.time).ToArray()) { DelayedDestroy.Remove(d); PendingDestroy.Add(d.obj); }
			while (PendingDestroy.Count > 0)
			{
				var list = PendingDestroy.ToArray();
				PendingDestroy.Clear();
				foreach (var o in list) if (!o.destroyed) o.DestroyNow();
			}
			Coroutines.RemoveAll(c => c.done);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in Coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.stepFrame == Time.frameCount && !(endOfFrame && co.waitOn is WaitForEndOfFrame)) continue;
				if (co.waitOn is WaitForEndOfFrame != endOfFrame) continue;
				if (co.waitOn is WaitForSeconds && Time.time < co.resumeAt) continue;
				if (co.waitOn is Coroutine other && !other.done) continue;
				if (co.waitOn is AsyncOperation op && !op.isDone) continue;
				Step(co);
			}
		}

		internal static void Step(Coroutine co)
		{
			co.stepFrame = Time.frameCount;
			co.waitOn = null;
			while (!co.done && co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; Debug.LogException(e, co.owner); return; }
				if (!more) { co.stack.Pop(); continue; }
				var y = top.Current;
				switch (y)
				{
					case IEnumerator nested: co.stack.Push(nested); continue;
					case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
				}
				co.waitOn = y;
				return;
			}
			co.done = true;
			// Coroutines waiting for this one go on at once, in the same frame.
			foreach (var waiter in Coroutines.ToArray())
				if (waiter.waitOn == co && !waiter.done && waiter.owner != null && waiter.owner.gameObject.activeInHierarchy) Step(waiter);
		}

		internal static void Reset()
		{
			foreach (var go in Objects.ToArray()) if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
			foreach (var go in Objects.ToArray()) go.DestroyNow();
			Objects.Clear(); PendingDestroy.Clear(); DelayedDestroy.Clear(); Coroutines.Clear();
			Time.ResetClock();
			SceneManagement.SceneManager.ResetScenes();
			PlayerPrefs.Load();
			Purchasing.UnityPurchasing.ApprovePurchase = null;
			Application.OpenedUrls.Clear();
		}
	}
}
