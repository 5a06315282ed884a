// Stand-in for the Unity engine (part EngineHost): the host-side calls that run frames with a fixed time step.
using System;
using System.IO;

namespace UnityEngine
{
	// One frame: Time advances by FrameTime (times Time.timeScale); Start for behaviours not yet started, Update,
	// coroutines, LateUpdate, WaitForEndOfFrame coroutines, then pending Destroy calls. Exceptions thrown by
	// messages and coroutines are logged (Debug.LogException), as the engine does. PlayerPrefs changes are written
	// to PlayerPrefsPath at once. For tests: Application.OpenedUrls lists the urls opened; the app store
	// (UnityEngine.Purchasing) declines every purchase unless UnityPurchasing.ApprovePurchase says yes; Reset clears both.
	public static class EngineHost
	{
		static string prefsPath;
		public static float FrameTime { get; set; } = 1f / 60f;
		public static string PlayerPrefsPath
		{
			get => prefsPath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			set { prefsPath = value; PlayerPrefs.Load(); }
		}
		public static void RunFrame() => Engine.RunFrame();
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Engine.RunFrame(); }
		public static bool RunUntil(Func<bool> done, int maxFrames = 100000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Engine.RunFrame();
			}
			return done();
		}
		public static void Reset() => Engine.Reset();
	}
}
