// Stand-in for the Unity engine (part SceneManagement): scenes as named sets of root objects, loaded and unloaded as state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		internal int handle;
		internal Scene(int handle) { this.handle = handle; }
		internal SceneManager.SceneData Data => SceneManager.Find(handle);
		public string name => Data?.name;
		public string path => Data == null ? null : "Assets/Scenes/" + Data.name + ".unity";
		/// <summary>
		/// Always -1, while Unity gives a scene's index in the build settings.
		/// </summary>
		public int buildIndex => -1;
		public bool isLoaded => Data?.loaded ?? false;
		public bool IsValid() => Data != null;
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects() { var h = handle; return Engine.Objects.Where(o => !o.destroyed && o.transform.parent == null && o.sceneRef.handle == h).ToArray(); }
		public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
		public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
		public bool Equals(Scene o) => handle == o.handle;
		public override bool Equals(object o) => o is Scene s && Equals(s);
		public override int GetHashCode() => handle;
	}

	public static class SceneManager
	{
		internal sealed class SceneData { public int handle; public string name; public bool loaded; }
		static readonly List<SceneData> scenes = new List<SceneData>();
		static int nextHandle;
		static Scene active;
		static Scene dontDestroy;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager() => ResetScenes();

		internal static SceneData Find(int handle) => scenes.FirstOrDefault(s => s.handle == handle);
		internal static Scene DontDestroyScene => dontDestroy;

		internal static void ResetScenes()
		{
			scenes.Clear();
			dontDestroy = Add("DontDestroyOnLoad", true);
			active = Add("Main", true);
		}
		static Scene Add(string name, bool loaded)
		{
			var d = new SceneData { handle = ++nextHandle, name = name, loaded = loaded };
			scenes.Add(d);
			return new Scene(d.handle);
		}

		public static int sceneCount => scenes.Count(s => s.handle != dontDestroy.handle);
		public static Scene GetActiveScene() => active;
		public static Scene GetSceneAt(int index) => new Scene(scenes.Where(s => s.handle != dontDestroy.handle).ElementAt(index).handle);
		public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.name == name && s.handle != dontDestroy.handle)?.handle ?? 0);
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			var old = active;
			active = scene;
			if (old != scene) activeSceneChanged?.Invoke(old, scene);
			return true;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Finish(Begin(sceneName, mode), mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var scene = Begin(sceneName, mode);
			var op = new AsyncOperation();
			Runner.Next(() => { Finish(scene, mode); op.Complete(); });
			return op;
		}
		/// <summary>
		/// Any name creates a new scene, whereas Unity refuses names that are not in the build.
		/// </summary>
		static Scene Begin(string name, LoadSceneMode mode) => Add(name, false);
		static void Finish(Scene scene, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var s in scenes.Where(s => s.handle != dontDestroy.handle && s.handle != scene.handle).ToArray()) Unload(new Scene(s.handle));
			scene.Data.loaded = true;
			sceneLoaded?.Invoke(scene, mode);
			if (mode == LoadSceneMode.Single) SetActiveScene(scene);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.IsValid()) return null;
			var op = new AsyncOperation();
			Runner.Next(() => { Unload(scene); op.Complete(); });
			return op;
		}
		static void Unload(Scene scene)
		{
			if (!scene.IsValid()) return;
			foreach (var go in scene.GetRootGameObjects()) go.DestroyNow();
			scenes.Remove(scene.Data);
			sceneUnloaded?.Invoke(scene);
			if (active == scene)
			{
				var next = scenes.FirstOrDefault(s => s.handle != dontDestroy.handle && s.loaded);
				if (next != null) SetActiveScene(new Scene(next.handle));
			}
		}

		// Finishes the asynchronous scene operations on the next frame, through an ordinary hidden MonoBehaviour.
		sealed class Runner : MonoBehaviour
		{
			static Runner instance;
			readonly Queue<Action> pending = new Queue<Action>();
			internal static void Next(Action a)
			{
				if (instance == null)
				{
					var go = new GameObject("SceneManagerRunner") { hideFlags = HideFlags.HideAndDontSave };
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Runner>();
				}
				instance.pending.Enqueue(a);
			}
			void Update()
			{
				for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
			}
		}
	}
}
