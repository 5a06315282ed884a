/*
 * Keeps one FMOD event instance per event path in a static table. For sounds started through
 * Start, it also records the last parameter name and value, so the set of playing sounds can be
 * read out and replayed later. Create makes instances lazily, and the play, cached-parameter and
 * stop paths all go through it. Stopping releases the instance and drops both its table entry and
 * its recorded parameter. SetRestorableCache stops everything recorded, then restarts each given
 * sound with its parameter.
 */
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Assets.Scripts.FMOD
{
	public sealed class FmodSoundCache
	{
		/// <summary>
		/// Shared by all callers: repeated Create calls for one path return the same instance until
		/// ReleaseByName removes it.
		/// </summary>
		private static readonly Dictionary<string, EventInstance> Storage = new Dictionary<string, EventInstance>();
		/// <summary>
		/// A key here means Start has already played that path, which is what Start checks to avoid
		/// playing it twice.
		/// </summary>
		private static readonly Dictionary<string, FmodParam> RestorableCache = new Dictionary<string, FmodParam>();

		public static EventInstance Create(string path)
		{
			if (!Storage.ContainsKey(path))
				Storage[path] = RuntimeManager.CreateInstance(path);
			return Storage[path];
		}

		/// <summary>
		/// Records nothing, so the sound is not restorable, and it reuses the single stored
		/// instance for the path rather than making a new one per call.
		/// </summary>
		public static void PlayOneShot(string path, string paramName = null, float paramValue = 0f)
		{
			PlayWithParam(path, paramName, paramValue);
		}
		
		/// <summary>
		/// A null FmodParam plays with no parameter. This overload always forces a restart, unlike
		/// the other overload's default.
		/// </summary>
		public static void Start(string path, FmodParam fmodParam)
		{
			string paramName = null;
			float paramValue = 0f;
			if (fmodParam != null)
			{
				paramName = fmodParam.Name;
				paramValue =  fmodParam.Value;
			}
			Start(path, paramName, paramValue, true);
		}

		public static void Start(string path, string paramName = null, float paramValue = 0f, bool force = false)
		{
			// Without force, calling Start twice for the same path plays it only once.
			if (RestorableCache.ContainsKey(path) && !force)
				return;
			PlayWithParam(path, paramName, paramValue);
			CacheParam(path, paramName, paramValue);
		}

		private static void CacheParam(string path, string paramName, float paramValue)
		{
			// An empty path is played but never recorded.
			if (string.IsNullOrEmpty(path))
				return;

			RestorableCache[path] = new FmodParam(paramName, paramValue);
		}

		public static void SetParameter(string target, string param, float value)
		{
			// Works on a scene emitter found by object name, not on the cached instances. A
			// missing object logs a warning, while a missing emitter returns silently.
			GameObject obj = GameObject.Find(target);
			if (obj == null)
			{
				Debug.LogWarning($"Fmod object {target} not found");
				return;
			}

			var emitter = obj.GetComponent<StudioEventEmitter>();

			if (emitter == null)
				return;
			
			emitter.SetParameter(param, value);
			
		}

		public static void SetParameterCached(string path, string paramName, float paramValue)
		{
			// Acts only on recorded paths. With an empty name it still calls Create but sets
			// nothing and keeps the old recorded parameter.
			if (!RestorableCache.ContainsKey(path))
				return;
			
			var eventInstance = Create(path);
			if (string.IsNullOrEmpty(paramName))
				return;
			
			eventInstance.setParameterValue(paramName, paramValue);
			
			CacheParam(path, paramName, paramValue);
		}

		public static void SetParameterOneShot(string path, string paramName, float paramValue)
		{
			if (string.IsNullOrEmpty(paramName))
				return;

			var eventInstance = Create(path);
			eventInstance.setParameterValue(paramName, paramValue);
		}

		public static void StopFadeOut(string path)
		{
			// Create here means a path with no instance gets one that is stopped and released at
			// once. ReleaseByName therefore always finds the key.
			var instance = Create(path);
			instance.stop(STOP_MODE.ALLOWFADEOUT);
			ReleaseByName(path);

			if (!path.IsNullOrEmpty()) 
				RestorableCache.Remove(path);
		}
		
		public static void StopFadeoutAll()
		{
			// Iterates over a snapshot of the keys because StopFadeOut removes entries from
			// Storage during the loop.
			foreach (var path in Storage.Keys.ToArray())
			{
				StopFadeOut(path);
			}
			Storage.Clear();
			RestorableCache.Clear();
		}

		public static Dictionary<string, FmodParam> GetRestorableCache()
		{
			// Returns the live dictionary, so a caller holding it sees every later change to the
			// cache.
			return RestorableCache;
		}

		public static void ClearRestorableCache(bool stopFadeOutAll = true)
		{
			if (stopFadeOutAll)
			{
				// Uses a snapshot because StopFadeOut removes each key while the loop runs.
				foreach (var item in RestorableCache.ToArray())
				{
					StopFadeOut(item.Key);
				}
			}
			RestorableCache.Clear();
		}

		public static void SetRestorableCache(IDictionary<string, FmodParam> restorableCache)
		{
			ClearRestorableCache(true);
			foreach (var sound in restorableCache)
			{
				string path = sound.Key;
				var param = sound.Value;
				if (path.IsNullOrEmpty())
					continue;
				
				Start(path, param);
				// Overwrites what Start recorded with the given object. For example, an entry
				// ("music", null) plays with no parameter: Start records FmodParam(null, 0), and
				// this line then stores null.
				RestorableCache[path] = param;
			}
		}

		private static void PlayWithParam(string path, string paramName = null, float paramValue = 0f)
		{
			var instance = Create(path);
			// The event is started before the parameter is set. With no name, it plays with its
			// defaults.
			instance.start();
			if (string.IsNullOrEmpty(paramName))
				return;

			instance.setParameterValue(paramName, paramValue);
		}

		public static void ReleaseByName(string path)
		{
			if (!Storage.ContainsKey(path))
			{
				Debug.LogWarning($"Ask to stop unexistsing {path}");
				return;
			}
			// Releasing and removing the entry makes the next Create for this path build a fresh
			// instance.
			Storage[path].release();
			Storage.Remove(path);
			
		}
	}
}
