// Starts the server stand-in with the game's configs, points the game at it and runs the game's start in the
// engine stand-in's frames until the game is loaded; the game's log shows how far it got.
using System;
using System.IO;
using PlayFab;
using PlayFab.Server;
using Terminus.Game;
using UnityEngine;

using var server = new PlayFabServerStandIn();
server.Start();
foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Configs")))
{
    server.SetConfig(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
}

PlayFabSettings.ProductionEnvironmentUrl = server.Url;
EngineHost.PlayerPrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
EngineHost.Reset();

var start = new GameObject("GameStart").AddComponent<GameStart>();
EngineHost.RunUntil(() => start.IsFinished, 10000);

var game = start.GameStateManager.ActiveGame;
Console.WriteLine(game == null
                      ? "The game did not load."
                      : $"Loaded player {game.Player.Nickname}: gold {game.Gold}, supplies {game.Supplies}, league {game.PlayerLeague}, {game.Cards.Count} cards");
PlayerPrefs.Save();
return game == null ? 1 : 0;
