using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PlayFab;
using PlayFab.Server;
using Terminus.Core.Helper;
using Terminus.Game;
using Terminus.Game.Camp;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using UnityEngine;

namespace Terminus.Tests.Backend
{
    /// <summary>
    /// The server stand-in with the game's configs, fresh PlayerPrefs, and the game's start run in engine frames.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly PlayFabServerStandIn Server = new PlayFabServerStandIn();
        public readonly List<string> Log = new List<string>();
        public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.json");
        public GameStart Start;

        public GameRun()
        {
            Server.Start();
            Server.SetConfigs(Path.Combine(AppContext.BaseDirectory, "Resources", "Configs"));
            PlayFabSettings.ProductionEnvironmentUrl = Server.Url;
            PlayFabClientAPI.ForgetAllCredentials();
            EngineHost.PlayerPrefsPath = PrefsPath;
            EngineHost.Reset();
            ClearBus(typeof(MessageBus));
            ClearBus(typeof(UiMessageBus));
            Application.logMessageReceived += OnLog;
        }

        public GameState Game => Start.GameStateManager.ActiveGame;

        public PlayerRecord Player => Server.Players[Server.Players.Count - 1];

        public bool Logged(string text) => Log.Exists(l => l.Contains(text));

        /// <summary>
        /// The parameters of each call the player made to the named cloud-script function.
        /// </summary>
        public List<Newtonsoft.Json.Linq.JToken> Calls(string function) =>
            Player.Calls.Where(c => c.Key == function).Select(c => c.Value).ToList();

        public static List<T> Collect<T>(Message<T> message)
        {
            var received = new List<T>();
            message.Receive += received.Add;
            return received;
        }

        public static List<bool> Collect(Message message)
        {
            var received = new List<bool>();
            message.Receive += () => received.Add(true);
            return received;
        }

        /// <summary>
        /// Puts the start on a new object (after a quit and a new engine run when one ran before) and runs frames
        /// until it has finished.
        /// </summary>
        public GameState RunStart()
        {
            if (Start != null)
            {
                PlayerPrefs.Save();
                EngineHost.Reset();
                ClearBus(typeof(MessageBus));
                ClearBus(typeof(UiMessageBus));
                Log.Clear();
            }

            Start = new GameObject("GameStart").AddComponent<GameStart>();
            if (!EngineHost.RunUntil(() => Start.IsFinished, 2000))
                throw new TimeoutException("The start didn't finish");
            return Game;
        }

        private void OnLog(string condition, string stackTrace, LogType type) => Log.Add(condition);

        /// <summary>
        /// The buses are static, as in the engine, where every run starts with them empty and neither the camp's
        /// handlers nor the start's logic wired.
        /// </summary>
        private static void ClearBus(Type bus)
        {
            typeof(GameStart).GetField("_playFabLogic", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(CampGameLogic).GetField("_handlersInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            foreach (var field in bus.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var message = field.GetValue(null);
                message.GetType().GetField("Receive", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(message, null);
            }
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineHost.FrameTime = 1f / 60f;
            EngineHost.Reset();
            Server.Dispose();
            File.Delete(PrefsPath);
        }
    }
}
