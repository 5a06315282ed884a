/*
 * Drives a started game through the message bus and checks what each message leaves on the run's
 * server: the player's server and client data, read-only records, inventory, currencies, the
 * logged cloud script calls, and any response messages sent back. Each test registers collectors
 * for the responses it expects, sends requests, then reads the player's data and the call log.
 * Several handlers upload values held in the game state rather than values carried by the message,
 * so tests set game fields before they send. The run is started in the constructor and disposed
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Terminus.Tests.Backend
{
    public class ServerCallsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from its own run and
        /// player record.
        /// </summary>
        private readonly GameRun _run = new GameRun();
        /// <summary>
        /// The game state returned by the start, which tests change before sending messages whose
        /// handlers upload from it.
        /// </summary>
        private readonly GameState _game;

        public ServerCallsTests()
        {
            _game = _run.RunStart();
        }

        public void Dispose() => _run.Dispose();

        /// <summary>
        /// Read on each access, so a lookup made after a send sees the data as the last handler
        /// left it.
        /// </summary>
        private JObject Server => _run.Player.ServerData;
        private JObject Client => _run.Player.ClientData;

        [Fact]
        public void Mine_upgrades_and_collection_reach_the_server()
        {
            MessageBus.MineUpgraded.Send(new MineUpgradedMessageArgs(2));
            MessageBus.MineRateUpgraded.Send(new MineRateUpgradedMessageArgs(2));
            MessageBus.MineCollected.Send(new MineCollectedMessageArgs(0));

            Assert.Equal((2, 2), ((int) Server["CurrentMineLevel"], (int) Server["CurrentMineRateLevel"]));
            Assert.Single(_run.Calls("CollectMine"));
            Assert.True(_run.Logged("Mine collected"));
        }

        [Fact]
        public void Pve_battle_start_finish_and_unlocks_reach_the_server_and_answer()
        {
            // Collect returns a list that grows with each message sent on that channel, so it has
            // to exist before the request; Assert.Single then also proves no duplicate answer was
            // sent.
            var started = GameRun.Collect(MessageBus.PveBattleStartResponse);
            var finished = GameRun.Collect(MessageBus.PveBattleFinishedResponse);

            MessageBus.PveBattleStartRequest.Send(new PveBattleStartRequestMessageArgs("mission_1", MissionDifficulty.Hard));
            // The start request records mission and difficulty on the player as "mission_1/Hard".
            Assert.Equal("mission_1/Hard", _run.Player.CurrentMission);
            Assert.Single(started);

            MessageBus.PveBattleFinishedRequest.Send(new PveBattleFinishedRequestMessageArgs("mission_1", true, MissionDifficulty.Hard, new[] {"c1"}));
            var response = Assert.Single(finished);
            // Both the chest granted for the hard win and the next chest to expect are
            // "chest_gold", and the granted chest is added to the player's inventory under the
            // response's chest id.
            Assert.Equal(("chest_gold", "chest_gold", MissionDifficulty.Hard), (response.Chest.TechnicalName, response.NextChest, response.Difficulty));
            Assert.Contains(_run.Player.Inventory, i => i.ItemInstanceId == response.Chest.Id);

            // A second finish for the same mission, with no new start request in between, sends no
            // second response: the list still holds one.
            MessageBus.PveBattleFinishedRequest.Send(new PveBattleFinishedRequestMessageArgs("mission_1", true, MissionDifficulty.Hard, new string[0]));
            Assert.Single(finished);

            // Marks the first mission new and gives the second a pending Medium unlock in the
            // read-only record, then writes it back so the two shown messages below have something
            // to clear; entries 0 and 1 are read as mission_1 and mission_2.
            var record = _run.Player.GetReadOnly("Missions");
            record["Missions"][0]["IsNew"] = true;
            record["Missions"][1]["UnlockedDifficulty"] = "Medium";
            _run.Player.SetReadOnly("Missions", record);
            MessageBus.PveMissionUnlockShown.Send(new MissionEventArgs("mission_1"));
            MessageBus.PveMissionDifficultyUnlockShown.Send(new MissionDifficultyUnlockShownEventArgs("mission_2", MissionDifficulty.Medium));
            // Re-read after both messages: IsNew is cleared and the pending UnlockedDifficulty is
            // removed.
            var missions = _run.Player.GetReadOnly("Missions")["Missions"];
            Assert.False((bool) missions[0]["IsNew"]);
            Assert.Null(missions[1]["UnlockedDifficulty"]);
        }

        [Fact]
        public void Slot_assignments_upload_both_whole_decks()
        {
            // The game state holds the decks; the message only names one card and one slot.
            _game.UnitsDeck = new List<string> {"gleda_1", "thorn_1"};
            _game.CardsDeck = new List<string> {"blance_1"};

            MessageBus.CardAssignedToSlot.Send(new CardAssignedToSlotMessageArgs("blance_1", 0));
            Assert.Equal(new[] {"blance_1"}, Server["CardsDeck"].ToObject<string[]>());

            // Reversing the unit list in place before the unit message shows the upload takes the
            // whole deck from the game state: thorn_1 then gleda_1 is sent although the message
            // names only thorn_1 at slot 0.
            _game.UnitsDeck.Reverse();
            MessageBus.UnitAssignedToSlot.Send(new CardAssignedToSlotMessageArgs("thorn_1", 0));
            Assert.Equal(new[] {"thorn_1", "gleda_1"}, Server["UnitsDeck"].ToObject<string[]>());
            // One UpdatePlayerDeck call per assignment, so two in all.
            Assert.Equal(2, _run.Calls("UpdatePlayerDeck").Count);
        }

        [Fact]
        public void A_card_upgrade_spends_one_currency_per_non_empty_category()
        {
            // Gray holds 2 cards and ens holds 0; only the non-empty gray category becomes a
            // currency entry, so the call carries exactly one item, GR with count 2.
            var cards = new Dictionary<CardPresetCategory, int> {{CardPresetCategory.gray, 2}, {CardPresetCategory.ens, 0}};

            MessageBus.CardUpgrade.Send(new CardUpgradeMessageArgs("thorn_1", new ExpCardsCount(cards)));

            var currencies = Assert.Single(_run.Calls("UpgradeCard"))["Currencies"];
            Assert.Equal(("GR", 2), ((string) currencies.Single()["Code"], (int) currencies.Single()["Count"]));
            // The player is left with 3 GR after the 2 spent.
            Assert.Equal(3, _run.Player.Currency("GR"));
        }

        [Fact]
        public void Chests_and_the_flask_open_on_the_server_and_answer_with_their_trophies()
        {
            var opened = GameRun.Collect(MessageBus.OpenChestResponse);
            var daily = GameRun.Collect(MessageBus.OpenDailyChestResponse);
            var tokens = GameRun.Collect(MessageBus.OpenTokensChestResponse);
            var flask = GameRun.Collect(MessageBus.MenhirCardsGranted);

            MessageBus.OpenChestRequest.Send(new OpenChestRequestMessageArgs("chest_1", OpenChestContext.Market));
            var chest = Assert.Single(opened);
            // The id and context echo the request, while the technical name and trophies come from
            // the server's chest: 20 AU first and the gleda card second.
            Assert.Equal(("chest_1", "chest_wood", OpenChestContext.Market), (chest.Id, chest.ChestTechnicalName, chest.Context));
            Assert.Equal((ShopCurrency.AU, 20), (chest.Trophies[0].Currency, chest.Trophies[0].CurrencyAmount));
            Assert.Equal(("gleda", TrophyType.CARD), (chest.Trophies[1].TechnicalName, chest.Trophies[1].Type));
            // The opened chest is taken out of the inventory.
            Assert.DoesNotContain(_run.Player.Inventory, i => i.ItemInstanceId == "chest_1");

            MessageBus.OpenDailyChestRequest.Send(MessageArgs.None);
            // The daily chest answers with a null id, the chest_daily name and the ChestsHub
            // context.
            Assert.Equal((null, "chest_daily", OpenChestContext.ChestsHub), (daily[0].Id, daily[0].ChestTechnicalName, daily[0].Context));

            MessageBus.OpenTokensChestRequest.Send(MessageArgs.None);
            // The tokens chest answer names the chest opened and the one that follows it.
            Assert.Equal(("chest_tokens_1", "chest_tokens_2"), (tokens[0].Chest, tokens[0].NextChestTechnicalName));

            MessageBus.MenhirCardsRequested.Send(MessageArgs.None);
            Assert.Equal("bret", flask[0].Trophies[0].TechnicalName);
            // Opening the flask leaves the player with 1 FL.
            Assert.Equal(1, _run.Player.Currency("FL"));
        }

        [Fact]
        public void Event_building_slots_are_bought_and_a_restart_fills_the_fourth_slots()
        {
            var bought = GameRun.Collect(MessageBus.EventRewardPurchaseResponse);
            var restarted = GameRun.Collect(MessageBus.BuildingEventsRestartResponse);

            // Buys slot 0 of the Market event, whose trophy is 40 AU.
            MessageBus.EventCardPurchaseRequest.Send(new EventRewardPurchaseEventArgs(Building.Market, 0));
            Assert.Equal((Building.Market, 40), (bought[0].Building, bought[0].Trophy.CurrencyAmount));
            // Balance trace: 500 AU at start, less 20, plus the 40 granted by the trophy, gives
            // 520.
            Assert.Equal(500 - 20 + 40, _run.Player.Currency("AU"));

            MessageBus.BuildingEventsRestartRequest.Send(MessageArgs.None);
            // Before the next events reset is due, the restart request gets no answer.
            Assert.Empty(restarted);

            // Moving the server clock two days ahead puts the reset in the past, so the same
            // request now answers once.
            _run.Server.UtcNow = () => DateTime.UtcNow.AddDays(2);
            MessageBus.BuildingEventsRestartRequest.Send(MessageArgs.None);
            Assert.Single(restarted);
            // After the restart the fourth reward slot, index 3, is filled for each building
            // checked: rit at the Market, flit at the Tavern and an FL currency reward at the
            // Alchemist, while the Tavern's first slot is null.
            Assert.Equal("rit", _game.GetBuildingEvent(Building.Market).Rewards[3].TechnicalName);
            Assert.Equal("flit", _game.GetBuildingEvent(Building.Tavern).Rewards[3].TechnicalName);
            Assert.Equal(ShopCurrency.FL, _game.GetBuildingEvent(Building.Alchemist).Rewards[3].Currency);
            Assert.Null(_game.GetBuildingEvent(Building.Tavern).Rewards[0]);
        }

        [Fact]
        public void Pvp_search_start_and_finish_go_through_the_server()
        {
            var found = GameRun.Collect(MessageBus.SearchPvpOpponentsResponse);
            var started = GameRun.Collect(MessageBus.PvpBattleStartResponse);
            var finished = GameRun.Collect(MessageBus.PvpBattleFinishedResponse);

            MessageBus.SearchPvpOpponentsRequest.Send(MessageArgs.None);
            // The first search is free; once the game holds the opponents it found, a repeat
            // search is flagged as paid and leaves 490 of the 500 AU.
            Assert.False(found[0].IsPaid);
            _game.Opponents = found[0].Opponents;
            MessageBus.SearchPvpOpponentsRequest.Send(MessageArgs.None);
            Assert.True(found[1].IsPaid);
            Assert.Equal(490, _run.Player.Currency("AU"));

            var opponent = found[1].Opponents[0];
            MessageBus.PvpBattleStartRequest.Send(new PvpBattleStartRequestMessageArgs(opponent));
            // The match id stored on the player, the one answered and the one the game keeps are
            // the same.
            Assert.Equal(_run.Player.CurrentMatchId, started[0].MatchId);
            Assert.Equal(started[0].MatchId, _game.CurrentMatchId);

            // Set before finishing so the 2 pending stars show up in the player's client data
            // after the finish.
            _game.PlayerLeagueStarsPending = 2;
            MessageBus.PvpBattleFinishedRequest.Send(new PvpBattleFinishedRequestMessageArgs(true, opponent));
            var sent = _run.Calls("FinishPvpMatch").Single();
            // The finish call sends the started match id and the victory flag; the answer grants
            // one wood chest and hands back the very opponent object sent.
            Assert.Equal((started[0].MatchId, true), ((string) sent["matchId"], (bool) sent["IsPlayerVictory"]));
            Assert.Equal("chest_wood", finished[0].Chests.Single().TechnicalName);
            Assert.Same(opponent, finished[0].Opponent);
            Assert.Equal(2, (int) Client["LeagueStarsPending"]);

            // With the server set to return no opponents, the search gives no third answer and
            // logs the lost-connection reboot key instead.
            _run.Server.Rules["Opponents"] = new JArray();
            MessageBus.SearchPvpOpponentsRequest.Send(MessageArgs.None);
            Assert.Equal(2, found.Count);
            Assert.True(_run.Logged("Reboot/LostServerConnection"));
        }

        [Fact]
        public void The_shop_buys_virtual_currency_items_on_the_server_and_fails_the_rest()
        {
            var answers = GameRun.Collect(MessageBus.ShopPurchaseResponse);

            MessageBus.ShopPurchaseRequest.Send(new ShopPurchaseRequestMessageArgs("item_gold"));
            var sent = _run.Calls("PurchaseShopItem").Single();
            // The purchase call sends the price 10, the ST currency and the catalog version; ST
            // ends at 40 after the price and AU rises from 500 to 600 through the 100-AU trophy.
            Assert.Equal((10, "ST", "Cards-0"), ((int) sent["Price"], (string) sent["VirtualCurrency"], (string) sent["CatalogVersion"]));
            Assert.True(answers[0].IsSuccess);
            Assert.Equal(100, answers[0].Trophies.Single().CurrencyAmount);
            Assert.Equal((40, 600), (_run.Player.Currency("ST"), _run.Player.Currency("AU")));

            // Three other product ids all answer with failure and make no server call, so the
            // purchase log still holds only the first; two of the three failures log the
            // shop-unavailable key.
            foreach (var product in new[] {"offer_starter", "item_strix", "nothing"})
                MessageBus.ShopPurchaseRequest.Send(new ShopPurchaseRequestMessageArgs(product));

            Assert.Equal(new[] {false, false, false}, answers.Skip(1).Select(a => a.IsSuccess));
            Assert.Equal(2, _run.Log.Count(l => l.Contains("Maintenance/ShopNotAvailable")));
            Assert.Single(_run.Calls("PurchaseShopItem"));
        }

        [Fact]
        public void Daily_quests_are_replaced_and_their_rewards_collected()
        {
            var updated = GameRun.Collect(MessageBus.UpdateDailyQuestResponse);

            MessageBus.UpdateDailyQuestRequest.Send(new UpdateDailyQuestRequestMessageArgs("q1"));
            // Replacing quest q1 answers with the new quest for that id, and QT stands at 0
            // afterwards.
            Assert.Equal(("q1", "quest_pvp_win"), (updated[0].QuestId, updated[0].Quest.TechnicalName));
            Assert.Equal(0, _run.Player.Currency("QT"));

            // Sets the second quest's progress to 1 and writes the data back through the setter so
            // the reward request sees it.
            var s = Server;
            s["Quests"][1]["Progress"] = 1;
            _run.Player.ServerData = s;
            // Collecting by technical name marks that quest's reward collected and leaves 60 ST.
            MessageBus.ReceiveDailyQuestReward.Send(new ReceiveDailyQuestRewardMessageArgs("quest_open_chest"));
            Assert.True((bool) Server["Quests"][1]["IsRewardCollected"]);
            Assert.Equal(60, _run.Player.Currency("ST"));
        }

        /// <summary>
        /// A social platform whose local user is itself, with a fixed user name and id, always
        /// authenticated, and whose Authenticate calls back true at once.
        /// </summary>
        private sealed class SocialUser : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public string userName => "Sam";
            public string id => "1";
            public bool authenticated => true;
            public void Authenticate(Action<bool> callback) => callback(true);
        }

        [Fact]
        public void Profile_avatar_nickname_and_social_name_are_set_on_the_server()
        {
            // The chosen avatar becomes PlayerPortrait in the server data.
            UiMessageBus.PlayerAvatarSelected.Send(new PlayerAvatarSelectedMessageArgs("gleda"));
            Assert.Equal("gleda", (string) Server["PlayerPortrait"]);

            // Social.Active is global, so the current platform is kept and put back after the
            // swap.
            var platform = Social.Active;
            Social.Active = new SocialUser();
            // Auth success copies the platform's user name to both the server display name and the
            // game nickname.
            MessageBus.SocialPlatformAuthSuccess.Send();
            Assert.Equal(("Sam", "Sam"), (_run.Player.DisplayName, _game.Player.Nickname));

            UiMessageBus.PlayerNicknameSelected.Send(new PlayerNicknameSelectedMessageArgs("Bob"));
            Assert.Equal("Bob", _run.Player.DisplayName);
            // The server's display name is changed directly; choosing Bob again and a second auth
            // success then leave "Other" in place.
            _run.Player.DisplayName = "Other";
            UiMessageBus.PlayerNicknameSelected.Send(new PlayerNicknameSelectedMessageArgs("Bob"));
            MessageBus.SocialPlatformAuthSuccess.Send();
            Social.Active = platform;
            Assert.Equal("Other", _run.Player.DisplayName);
        }

        [Fact]
        public void The_client_record_is_uploaded_whole_with_each_changed_value()
        {
            // Each game field is set before its message because the handler uploads the client
            // record from the game state; the first upload already carries Tutorial 3.
            _game.Tutorial = 3;
            MessageBus.TutorialStageFinished.Send(new TutorialStageMessageArgs(3));
            Assert.Equal(3, (int) Client["Tutorial"]);

            _game.IsCardsUpgradeTutorialShown = true;
            MessageBus.TutorialFinished.Send(new TutorialStageMessageArgs(3));
            _game.Comics = 2;
            MessageBus.ComicsShown.Send(new ComicsShownMessageArgs(2));
            // Sent with no ids, yet the uploaded record's KnownCards still includes blance.
            MessageBus.CardsInfoShown.Send(new NewCardsInfoShownMessageArgs(new string[0]));
            _game.PlayerLeaguePending = true;
            MessageBus.PvpHubOpened.Send(MessageArgs.None);
            _game.Final = 1;
            MessageBus.MissionsMapShown.Send(MessageArgs.None);

            var client = Client;
            Assert.Equal((3, true, 2, true, 1), ((int) client["Tutorial"], (bool) client["IsCardsUpgradeTutorialShown"], (int) client["Comics"],
                                                 (bool) client["LeaguePending"], (int) client["Final"]));
            Assert.Contains("blance", client["KnownCards"].ToObject<string[]>());

            // The server's client record is edited to Final 5 while the game still holds 1;
            // sending the same message again leaves 5, so an unchanged value does not overwrite
            // it.
            client["Final"] = 5;
            _run.Player.ClientData = client;
            MessageBus.MissionsMapShown.Send(MessageArgs.None);
            Assert.Equal(5, (int) Client["Final"]);
        }

        [Fact]
        public void Login_reward_valid_user_pvp_tutorial_supplies_and_push_token_reach_the_server()
        {
            var loggedIn = GameRun.Collect(MessageBus.LoginSuccessfulResponse);
            var marked = GameRun.Collect(MessageBus.ValidUserMarked);

            // ValidUserRequest is sent twice but marks the user once and calls MarkAsValidUser
            // once.
            MessageBus.LoginSuccessfulRequest.Send();
            MessageBus.ValidUserRequest.Send();
            MessageBus.ValidUserRequest.Send();
            MessageBus.PvpTutorialStageFinished.Send(MessageArgs.None);
            MessageBus.PurchaseSupplies.Send();

            Assert.Single(loggedIn);
            Assert.Equal(1, (int) Server["LoginRewardReceived"]);
            Assert.Single(marked);
            Assert.Single(_run.Calls("MarkAsValidUser"));
            Assert.True((bool) Server["PvpTutorialShown"]);
            // After the supplies purchase the player holds 13 SP and 95 ST, and a push token has
            // been stored.
            Assert.Equal((13, 95), (_run.Player.Currency("SP"), _run.Player.Currency("ST")));
            Assert.NotNull(_run.Player.PushToken);
        }
    }
}
