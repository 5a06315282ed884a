/*
 * Starts whole game sessions against the run's server and checks how each start ends: a normal
 * login that downloads configs and fills the game state, maintenance at start or found later, a
 * low client version, a missing record, a refused login, and a failing cloud script that leads to
 * a reboot. Each test creates its own GameRun with a using declaration and sets server flags
 * before RunStart, which returns the game or null when the start fails. The last test calls
 * PlayFabHttpRxAPI directly and waits on each observable by pumping engine frames.
 */
using System;
using System.Linq;
using PlayFab.ClientModels;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Game;
using Terminus.Game.Messages;
using Terminus.Game.PlayFab;
using Terminus.Game.SaveLoad;
using Terminus.Tests.Utility;
using Terminus.UI.ModalWindows;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Backend
{
    public class StartTests
    {
        [Fact]
        public void Start_logs_in_a_new_player_loads_configs_and_fills_the_game_and_a_second_start_downloads_no_config()
        {
            using var run = new GameRun();
            // Runs when the server creates the player and writes fixed dates back through the
            // ServerData setter, so the timers built from them can be checked below.
            run.Server.PlayerCreated += p =>
            {
                var s = p.ServerData;
                s["NextDailyChest"] = "2030-01-01T10:00:00Z";
                s["NextDailyQuest"] = "2030-01-02T10:00:00Z";
                s["NextEventsReset"] = "2030-01-03T10:00:00Z";
                s["LastMineReset"] = "2030-01-04T10:00:00Z";
                p.ServerData = s;
            };

            var game = run.RunStart();

            Assert.True(run.Logged("[UpdateConfigs] download config: General"));
            // The downloaded General config is applied and also cached in PlayerPrefs under its
            // name.
            Assert.Equal(30, ConfigDataProvider.General.MaxSupplies);
            Assert.NotEmpty(PlayerPrefs.GetString("General"));
            Assert.True(run.Logged("ProcessPlayerData"));
            // Currencies, supplies and refresh tokens as copied into the game: 500, 50, 2, 10, 8
            // and 1.
            Assert.Equal((500, 50, 2, 10, 8, 1), (game.Gold, game.Strix, game.Flasks, game.ChestTokens, game.Supplies, game.DailyQuestsRefreshTokens));
            Assert.True(game.SuppliesFullRestore > Game.TimeProvider.Now);
            Assert.Equal(5, game.Exp.GetCategory(CardPresetCategory.gray));
            Assert.Equal(run.Player.PlayFabId, game.Player.Id);
            Assert.StartsWith("Player", game.Player.Nickname);
            Assert.Equal("league_bronze", game.PlayerLeague);
            Assert.Equal(3, game.UnitsDeck.Count);
            // The game's cards leave out thorn_2, five in all; thorn_1 arrives at level 2 with 3
            // experience and not new, while blance_1 is flagged new.
            Assert.DoesNotContain(game.Cards, c => c.Id == "thorn_2");
            Assert.Equal(5, game.Cards.Count);
            Assert.Equal((2, 3, false), game.Cards.Where(c => c.Id == "thorn_1").Select(c => (c.Level, c.Experience, c.IsNew)).Single());
            Assert.True(game.Cards.Single(c => c.Id == "blance_1").IsNew);
            Assert.Equal("chest_wood", game.Chests.Single().TechnicalName);
            Assert.Equal("chest_gold", game.GetMissionState("mission_2").HardChest);
            Assert.Empty(game.Opponents);
            Assert.Equal(1, game.CurrentMineRateLevel);
            // The stored dates become game timers: LastMineReset starts the mine job,
            // NextDailyChest sets DailyChestReady and NextEventsReset the Tavern update, while the
            // daily quest comes out one minute after its stored 10:00.
            Assert.Equal(new DateTime(2030, 1, 4, 10, 0, 0), game.GetBuildingJob(Building.Mine).Start);
            Assert.Equal(2, game.Quests.Count);
            Assert.Equal(new DateTime(2030, 1, 1, 10, 0, 0), game.DailyChestReady);
            Assert.Equal(new DateTime(2030, 1, 2, 10, 1, 0), game.DailyQuestReady);
            Assert.Equal(new DateTime(2030, 1, 3, 10, 0, 0), game.GetBuildingEvent(Building.Tavern).NextUpdate);
            Assert.Equal(4, game.GetBuildingEvent(Building.Alchemist).Rewards.Length);
            Assert.Equal("offer_starter", game.Shop.Offers.Single().Id);

            // A second start on the same run finds every config current, downloads none and logs
            // into the same single player.
            game = run.RunStart();

            Assert.True(run.Logged("[UpdateConfigs] all configs up to date"));
            Assert.False(run.Logged("download config"));
            Assert.Equal(500, game.Gold);
            Assert.Single(run.Server.Players);
        }

        [Fact]
        public void Maintenance_on_the_server_keeps_the_session_from_starting()
        {
            using var run = new GameRun();
            // With maintenance on and 90 seconds to its end, the start stops before player data is
            // processed: gold stays 0 and the MaintenanceError box with its OK button is shown.
            run.Server.Maintenance = true;
            run.Server.MaintenanceEnd = TimeSpan.FromSeconds(90);

            var game = run.RunStart();

            Assert.True(game.IsMaintenance);
            Assert.Equal(TimeSpan.FromSeconds(90), game.EndMaintenance);
            Assert.False(run.Logged("ProcessPlayerData"));
            Assert.Equal(0, game.Gold);
            Assert.NotNull(Scene.Answer("Reboot/MaintenanceError", "CommonUI/OK"));
        }

        [Fact]
        public void Maintenance_found_by_the_periodic_check_shows_the_reboot_box()
        {
            using var run = new GameRun();
            run.RunStart();
            run.Server.Maintenance = true;

            // Each frame advances time by 60; after 19 frames the periodic check has not yet seen
            // maintenance, and two more frames bring the reboot box.
            EngineHost.FrameTime = 60;
            EngineHost.RunFrames(19);
            Assert.False(run.Logged("Reboot/MaintenanceError"));
            EngineHost.RunFrames(2);

            Assert.True(run.Logged("Reboot/MaintenanceError"));
        }

        [Fact]
        public void A_failing_cloud_script_shows_the_lost_connection_box_whose_button_reboots()
        {
            using var run = new GameRun();
            run.RunStart();
            // Makes the UpgradeMine script fail so the mine upgrade message ends in the
            // lost-connection box.
            run.Server.FailingFunctions.Add("UpgradeMine");

            MessageBus.MineUpgraded.Send(new MineUpgradedMessageArgs(2));
            var box = UnityEngine.Object.FindObjectOfType<MessageBoxWindow>();
            Assert.Equal("The connection to the server was lost. The game will restart.", box.GetComponent<TMP_Text>().text);
            Scene.Answer("Reboot/LostServerConnection", "CommonUI/OK").onClick.Invoke();

            Assert.True(run.Logged("[ScenesLoader] reboot"));
            Assert.True(run.Start == null);
            // box is a Unity object, so == null holds once it is destroyed although the variable
            // still holds the reference; Assert.Null would not pass.
            Assert.True(box == null);
        }

        [Fact]
        public void After_a_reboot_one_purchase_makes_one_server_call_and_takes_its_price_once()
        {
            using var run = new GameRun();
            run.RunStart();
            // Forces the login-reboot box and confirms it, which removes the start; the purchase
            // after the second start must then make one call and take its price once.
            run.Start.PlayFabLogic.DisplayRebootMessageBox();
            Scene.Answer("Reboot/LoginReboot", "CommonUI/OK").onClick.Invoke();
            Assert.True(run.Start == null);
            run.RunStart();

            MessageBus.ShopPurchaseRequest.Send(new ShopPurchaseRequestMessageArgs("item_gold"));

            Assert.Single(run.Calls("PurchaseShopItem"));
            // ST at 40 shows the price of 10 was taken a single time.
            Assert.Equal(40, run.Player.Currency("ST"));
        }

        [Fact]
        public void A_low_client_version_shows_the_store_box_and_keeps_the_game_flagged()
        {
            using var run = new GameRun();
            // A minimum client version of 1.0 makes the start treat the client as too low.
            run.Server.MinClientVersion = "1.0";

            var game = run.RunStart();

            Scene.Answer("CommonUI/VersionIsLow", "CommonUI/OK").onClick.Invoke();
            // OK opens the store page built from the application identifier; the game comes back
            // flagged, and its player data is never processed.
            Assert.Equal($"market://details?id={Application.identifier}", Application.OpenedUrls.Last());
            Assert.NotNull(game);
            Assert.True(game.IsLowVersion);
            Assert.False(run.Logged("ProcessPlayerData"));
        }

        [Fact]
        public void A_player_record_without_missions_fails_the_start_and_discards_the_game()
        {
            using var run = new GameRun();
            // Dropping the Missions read-only record fails the start: RunStart returns null and
            // the game never logs as loaded.
            run.Server.PlayerCreated += p => p.ReadOnlyData.Remove("Missions");

            Assert.Null(run.RunStart());
            Assert.False(run.Logged("Game loaded"));
        }

        [Fact]
        public void A_refused_login_resets_the_auth_platform_and_discards_the_game()
        {
            using var run = new GameRun();
            run.Server.RefuseLogins = true;
            // A stored auth platform other than the default is reset to the default when the login
            // is refused.
            PlayerPrefs.SetString("AuthPlatformId", "Facebook");

            var game = run.RunStart();

            Assert.Null(game);
            Assert.Equal(PlayFabAuthProvider.DefaultAuthPlatformId, PlayFabAuthProvider.AuthPlatformId);
            Assert.True(run.Logged("Login failed with errorCode"));
        }

        [Fact]
        public void PlayFabHttpRxAPI_reaches_the_server_and_a_script_error_arrives_with_its_logs()
        {
            using var run = new GameRun();
            run.Server.FailingFunctions.Add("CollectMine");

            // Turns the observable into a yield instruction that records errors instead of
            // throwing, pumps up to 100 frames until it is done, then rethrows any error so
            // Assert.Throws can catch it.
            T Wait<T>(IObservable<T> call)
            {
                var y = call.ToYieldInstruction(false);
                EngineHost.RunUntil(() => y.IsDone, 100);
                if (y.HasError) throw y.Error;
                return y.Result;
            }

            var login = Wait(PlayFabHttpRxAPI.LoginWithCustomID(new LoginWithCustomIDRequest {CustomId = "device-1", CreateAccount = true}));
            var ticket = login.SessionTicket;

            Assert.Equal(run.Player.PlayFabId, login.PlayFabId);
            // The player info answer carries the 500 AU; the catalog call and a plain cloud script
            // call also succeed with the same session ticket.
            Assert.Equal(500, Wait(PlayFabHttpRxAPI.GetPlayerAllInfo(login.PlayFabId, ticket)).InfoResultPayload.UserVirtualCurrency["AU"]);
            Assert.NotEmpty(Wait(PlayFabHttpRxAPI.GetCatalogItems("Cards-0", ticket)).Catalog);
            Assert.Equal("GetServerTime", Wait(PlayFabHttpRxAPI.ExecuteCloudScript("GetServerTime", null, ticket)).FunctionName);

            // The failing script arrives as a LocalPlayFabException with the JavascriptException
            // error, and its failure line is in the log.
            var error = Assert.Throws<LocalPlayFabException>(() => Wait(PlayFabHttpRxAPI.ExecuteCloudScript("CollectMine", null, ticket)));
            Assert.Equal("JavascriptException", error.Error);
            Assert.True(run.Logged("[Error] CollectMine failed"));
        }
    }
}
