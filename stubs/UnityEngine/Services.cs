// Stand-in for the Unity engine (part services): Time, Debug, Application, PlayerPrefs, Resources, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Moves only once per frame with the fixed frame time, unlike Unity, which measures real
		/// time whenever it is read.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		internal static void Advance()
		{
			frameCount++;
			// The step is a fixed value from the host and is not measured.
			unscaledDeltaTime = EngineHost.FrameTime;
			unscaledTime += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
		}
		internal static void ResetClock() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static void Write(LogType type, string message, string stackTrace)
		{
			Console.WriteLine(type == LogType.Log ? message : type == LogType.Exception ? $"[Exception] {message}\n{stackTrace}" : $"[{type}] {message}");
			Application.RaiseLog(message, stackTrace, type);
		}
		static string Text(object message) => message?.ToString() ?? "Null";
		public static void Log(object message) => Write(LogType.Log, Text(message), null);
		/// <summary>
		/// The context object is ignored, while Unity links the message to it.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Write(LogType.Warning, Text(message), null);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write(LogType.Error, Text(message), null);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived == null && logMessageReceivedThreaded == null) return;
			stackTrace = stackTrace ?? Environment.StackTrace;
			logMessageReceived?.Invoke(condition, stackTrace, type);
			logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
		}

		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>
		/// The URL is recorded and printed, not opened, unlike Unity, which hands it to the system.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("OpenURL " + url); }

		public static string identifier { get; set; } = "com.terminus.game";
		public static string version { get; set; } = "1.0.0";
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		static string persistent;
		public static string persistentDataPath
		{
			// Lazily created under the system temp folder, where Unity uses a per-app folder of
			// the platform.
			get { if (persistent == null) { persistent = Path.Combine(Path.GetTempPath(), "Terminus-PersistentData"); Directory.CreateDirectory(persistent); } return persistent; }
			set => persistent = value;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> values;
		static Dictionary<string, JToken> Values { get { if (values == null) Load(); return values; } }

		internal static void Load()
		{
			values = new Dictionary<string, JToken>();
			var path = EngineHost.PlayerPrefsPath;
			if (!File.Exists(path)) return;
			var text = File.ReadAllText(path);
			if (string.IsNullOrWhiteSpace(text)) return;
			foreach (var p in JObject.Parse(text).Properties()) values[p.Name] = p.Value;
		}
		public static void Save()
		{
			var path = EngineHost.PlayerPrefsPath;
			var dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			var o = new JObject();
			foreach (var kv in Values) o[kv.Key] = kv.Value;
			File.WriteAllText(path, o.ToString());
		}
		// Every change is written through to the file at once, so the file always holds what a restarted player would read.
		static void Put(string key, JToken value) { Values[key] = value; Save(); }
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) => Put(key, new JValue(value));
		public static void SetFloat(string key, float value) => Put(key, new JValue((double)value));
		public static void SetString(string key, string value) => Put(key, new JValue(value ?? ""));
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v.Type == JTokenType.Float ? (float)v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;
	}

	public class TextAsset : Object
	{
		readonly string content;
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { content = text; data = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; content = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		public string text => content;
		public byte[] bytes => data;
		public override string ToString() => content;
	}

	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
		static string FindFile(string path)
		{
			var full = Path.Combine(Root, path.Replace('\\', '/'));
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var name = Path.GetFileName(full);
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f).FirstOrDefault();
		}
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type)
		{
			// Any path, existing or not, gives a fresh blank 1×1 sprite, whereas Unity returns
			// null for a missing asset.
			if (type == typeof(Sprite)) return Sprite.Blank(path);
			// Only text assets are read from disk. Any other type gives null.
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			var file = FindFile(path);
			return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
		}
	}

}
