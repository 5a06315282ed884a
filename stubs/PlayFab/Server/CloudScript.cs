// Stand-in for the game's PlayFab cloud-script functions: each answers from the request and the player's stored record.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab.Server
{
    public sealed partial class PlayFabServerStandIn
    {
        private sealed class ScriptError : Exception
        {
            public readonly string Error;

            public ScriptError(string message, string error = "JavascriptException") : base(message)
            {
                Error = error;
            }
        }

        private static readonly string[] EventBuildings = {"Market", "Tavern", "Alchemist"};

        private static readonly Dictionary<string, string> CurrencyTrophyTypes = new Dictionary<string, string>
        {
            {"AU", "GOLD"}, {"ST", "STRIX"}, {"FL", "FLASK"}, {"FM", "FAME"}, {"SP", "SUPPLIES"}
        };

        private ExecuteCloudScriptResult ExecuteCloudScript(PlayerRecord p, string name, JToken parameter)
        {
            var logs = new List<LogStatement>();
            // Revision is always 1 here. PlayFab reports the revision of the script that actually
            // ran, and also fills execution time, memory and API-call counts, which stay unset
            // here.
            var result = new ExecuteCloudScriptResult {FunctionName = name, Revision = 1, Logs = logs};
            p.Calls.Add(new KeyValuePair<string, JToken>(name, parameter?.DeepClone()));

            // A failing function leaves the record as it was.
            var userData = new Dictionary<string, string>(p.UserData);
            var readOnlyData = new Dictionary<string, string>(p.ReadOnlyData);
            var inventory = p.Inventory.ToList();
            var currencies = new Dictionary<string, int>(p.Currencies);
            var statistics = new Dictionary<string, int>(p.Statistics);
            var (match, mission) = (p.CurrentMatchId, p.CurrentMission);
            try
            {
                if (FailingFunctions.Contains(name))
                    throw new ScriptError($"{name} failed (the server stand-in's FailingFunctions)");
                var s = p.ServerData ?? new JObject();
                result.FunctionResult = Run(name, p, s, parameter as JObject ?? new JObject(), logs);
                p.ServerData = s;
            }
            catch (ScriptError e)
            {
                Restore(p.UserData, userData);
                Restore(p.ReadOnlyData, readOnlyData);
                p.Inventory.Clear();
                p.Inventory.AddRange(inventory);
                Restore(p.Currencies, currencies);
                Restore(p.Statistics, statistics);
                (p.CurrentMatchId, p.CurrentMission) = (match, mission);
                logs.Add(new LogStatement {Level = "Error", Message = e.Message});
                result.Error = new ScriptExecutionError
                {
                    Error = e.Error, Message = e.Message, StackTrace = $"Error: {e.Message}\n    at handlers.{name} (Script Document:1)"
                };
            }

            return result;
        }

        private static void Restore<T>(Dictionary<string, T> target, Dictionary<string, T> saved)
        {
            target.Clear();
            foreach (var kv in saved)
                target[kv.Key] = kv.Value;
        }

        private JToken Run(string name, PlayerRecord p, JObject s, JObject args, List<LogStatement> logs)
        {
            var now = UtcNow();
            void Log(string message) => logs.Add(new LogStatement {Level = "Info", Message = message});

            switch (name)
            {
                case "StartSession":
                {
                    var version = (string) args["Version"];
                    var ok = Version.TryParse(version, out var sent) && Version.TryParse(MinClientVersion, out var min)
                        ? sent >= min
                        : string.CompareOrdinal(version, MinClientVersion) >= 0;
                    Log($"Client version {version}, minimum {MinClientVersion}: {(ok ? "ok" : "too low")}");
                    return ok;
                }
                case "CheckMaintenance":
                    return new JObject {["IsMaintenance"] = Maintenance, ["MaintenanceEnd"] = (long) MaintenanceEnd.TotalMilliseconds};
                case "GetServerTime":
                    return new DateTimeOffset(DateTime.SpecifyKind(now, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
                case "SetPushNotificationToken":
                    p.PushToken = (string) args["token"];
                    p.PushUserId = (string) args["userId"];
                    Log("Push token stored");
                    return null;
                case "LoginSuccessful":
                    if ((int?) s["LoginRewardReceived"] > 0)
                        return null;
                    s["LoginRewardReceived"] = 1;
                    Grant(p, s, Rules["LoginReward"], Log);
                    return null;
                case "UpgradeMine":
                    s["CurrentMineLevel"] = ((int?) s["CurrentMineLevel"] ?? 0) + 1;
                    Log($"Mine level {s["CurrentMineLevel"]}");
                    return null;
                case "UpgradeMineRate":
                    s["CurrentMineRateLevel"] = Math.Max(1, (int?) s["CurrentMineRateLevel"] ?? 0) + 1;
                    Log($"Mine rate level {s["CurrentMineRateLevel"]}");
                    return null;
                case "CollectMine":
                {
                    var hours = Math.Max(0, (now - ParseTime(s["LastMineReset"]) ?? TimeSpan.Zero).TotalHours);
                    var gold = (int) (hours * (double) Rules["MineGoldPerHour"] * Math.Max(1, (int?) s["CurrentMineRateLevel"] ?? 0));
                    AddCurrency(p, "AU", gold);
                    s["GoldCollected"] = ((int?) s["GoldCollected"] ?? 0) + gold;
                    s["LastMineReset"] = Time(now);
                    Log($"Collected {gold} gold");
                    return null;
                }
                case "PveMissionStarted":
                    p.CurrentMission = $"{args["MissionId"]}/{args["MissionDifficulty"]}";
                    Log($"Mission {p.CurrentMission} started");
                    return null;
                case "PveMissionComplete":
                    return PveMissionComplete(p, s, args, Log);
                case "PveMissionUnlockShown":
                    EditMission(p, (string) args["MissionId"], m => m["IsNew"] = false);
                    return null;
                case "PveMissionDifficultyUnlockShown":
                    EditMission(p, (string) args["MissionId"], m => m.Remove("UnlockedDifficulty"));
                    return null;
                case "UpdatePlayerDeck":
                    s["UnitsDeck"] = args["UnitsDeck"] ?? new JArray();
                    s["CardsDeck"] = args["CardsDeck"] ?? new JArray();
                    return null;
                case "UpgradeCard":
                {
                    var target = (string) args["TargetId"];
                    if (!p.Inventory.Any(i => i.ItemClass == "Card" && i.ItemInstanceId == target))
                        throw new ScriptError($"No card {target}");
                    var total = 0;
                    foreach (var c in args["Currencies"] ?? new JArray())
                    {
                        Spend(p, (string) c["Code"], (int) c["Count"]);
                        total += (int) c["Count"];
                    }

                    var record = p.GetReadOnly("CardsExperience") ?? new JObject {["Experience"] = new JArray()};
                    var list = (JArray) (record["Experience"] ??= new JArray());
                    var entry = list.FirstOrDefault(e => (string) e["Id"] == target);
                    if (entry == null)
                        list.Add(entry = new JObject {["Id"] = target, ["Level"] = 1, ["Experience"] = 0});
                    entry["Experience"] = (int) entry["Experience"] + total;
                    p.SetReadOnly("CardsExperience", record);
                    Log($"Card {target} experience {entry["Experience"]}");
                    return null;
                }
                case "OpenFlask":
                    Spend(p, "FL", 1);
                    return new JObject {["Trophies"] = Grant(p, s, ChestContents((string) Rules["FlaskChest"]), Log)};
                case "PurchaseEventBuildingSlot":
                {
                    var building = (string) args["Building"];
                    var index = (int) args["SlotIndex"];
                    var state = s[building] as JObject ?? throw new ScriptError($"No event building {building}");
                    var rewards = (JArray) state["Rewards"];
                    if (rewards == null || index < 0 || index >= rewards.Count || rewards[index].Type == JTokenType.Null)
                        throw new ScriptError($"{building} slot {index} holds no reward");
                    var price = Rules["EventSlotPrices"]?[index];
                    if (price != null)
                        Spend(p, (string) price["Currency"], (int) price["Amount"]);
                    var trophy = Grant(p, s, new JArray(rewards[index]), Log)[0];
                    rewards[index] = JValue.CreateNull();
                    state["TakenRewards"] = ((int?) state["TakenRewards"] ?? 0) + 1;
                    return trophy;
                }
                case "OpenChest":
                {
                    var id = (string) args["Id"];
                    var chest = p.Inventory.Find(i => i.ItemClass == "Chest" && i.ItemInstanceId == id) ?? throw new ScriptError($"No chest {id}");
                    p.Inventory.Remove(chest);
                    var trophies = Grant(p, s, ChestContents(chest.ItemId), Log);
                    Progress(s, "OpenChest");
                    return new JObject {["Chest"] = chest.ItemId, ["Trophies"] = trophies};
                }
                case "OpenDailyChest":
                {
                    if (now < ParseTime(s["NextDailyChest"]))
                        throw new ScriptError($"The daily chest is ready at {s["NextDailyChest"]}");
                    var chest = (string) Rules["DailyChest"];
                    s["DailyChestsOpened"] = ((int?) s["DailyChestsOpened"] ?? 0) + 1;
                    s["NextDailyChest"] = Time(now.AddHours((double) Rules["DailyChestHours"]));
                    var trophies = Grant(p, s, ChestContents(chest), Log);
                    Progress(s, "OpenChest");
                    return new JObject {["Chest"] = chest, ["Trophies"] = trophies};
                }
                case "OpenTokensChest":
                {
                    Spend(p, "CT", (int) Rules["TokensChestPrice"]);
                    var chest = (string) s["TokensChestTechnicalName"];
                    var trophies = Grant(p, s, ChestContents(chest), Log);
                    var cycle = Rules["TokensChests"].Select(t => (string) t).ToList();
                    var next = cycle[(cycle.IndexOf(chest) + 1) % cycle.Count];
                    s["TokensChestTechnicalName"] = next;
                    Progress(s, "OpenChest");
                    return new JObject {["NextChestTechnicalName"] = next, ["Rewards"] = new JObject {["Chest"] = chest, ["Trophies"] = trophies}};
                }
                case "CheckEventBuilding":
                {
                    var next = ParseTime(s["NextEventsReset"]);
                    if (now < next)
                        return new JObject {["IsUpdated"] = false, ["NextUpdate"] = Time(next.Value), ["Rewards"] = new JArray()};
                    var update = Time(now.AddHours((double) Rules["EventsResetHours"]));
                    s["NextEventsReset"] = update;
                    var rewards = new JArray();
                    foreach (var building in EventBuildings)
                    {
                        var reward = Rules["EventRewards"][building];
                        s[building] = new JObject {["TakenRewards"] = 0, ["Rewards"] = new JArray(null, null, null, reward)};
                        rewards.Add(reward);
                    }

                    Log($"Event buildings restarted until {update}");
                    return new JObject {["IsUpdated"] = true, ["NextUpdate"] = update, ["Rewards"] = rewards};
                }
                case "SearchPvpOpponents":
                {
                    if (s["Opponents"] is JArray held && held.Count > 0)
                        Spend(p, (string) Rules["PvpSearchPrice"]["Currency"], (int) Rules["PvpSearchPrice"]["Amount"]);
                    var pool = (JArray) Rules["Opponents"] ?? new JArray();
                    s["Opponents"] = pool.DeepClone();
                    Log($"Found {pool.Count} opponents");
                    return pool.Count == 0 ? null : pool.DeepClone();
                }
                case "StartPvpMatch":
                {
                    var opponent = (string) args["OpponentId"];
                    if (!(s["Opponents"] as JArray ?? new JArray()).Any(o => (string) o["Id"] == opponent))
                        throw new ScriptError($"No opponent {opponent}");
                    p.CurrentMatchId = Guid.NewGuid().ToString("N");
                    Log($"Match {p.CurrentMatchId} against {opponent}");
                    return new JObject {["MatchId"] = p.CurrentMatchId, ["ChestTechnicalName"] = Rules["PvpChest"]};
                }
                case "FinishPvpMatch":
                {
                    var matchId = (string) args["matchId"];
                    if (matchId == null || matchId != p.CurrentMatchId)
                        throw new ScriptError($"No match {matchId}");
                    p.CurrentMatchId = null;
                    p.Statistics.TryGetValue("PvP_Points", out var points);
                    if (!(bool) args["IsPlayerVictory"])
                    {
                        p.Statistics["PvP_Points"] = Math.Max(0, points - (int) Rules["PvpLosePoints"]);
                        return new JArray();
                    }

                    p.Statistics["PvP_Points"] = points + (int) Rules["PvpWinPoints"];
                    AddCurrency(p, "LS", 1);
                    Progress(s, "PvpVictory");
                    var chest = AddItem(p, (string) Rules["PvpChest"], "Chest");
                    return new JArray(new JObject {["Id"] = chest.ItemInstanceId, ["TechnicalName"] = chest.ItemId});
                }
                case "PurchaseShopItem":
                    return PurchaseShopItem(p, s, args, Log);
                case "PveExchangeSupplies":
                {
                    var exchange = Rules["SuppliesExchange"];
                    Spend(p, (string) exchange["Price"]["Currency"], (int) exchange["Price"]["Amount"]);
                    AddCurrency(p, "SP", (int) exchange["Supplies"]);
                    Log($"Supplies {p.Currency("SP")}");
                    return null;
                }
                case "UpdateDailyQuest":
                {
                    var quests = (JArray) (s["Quests"] ??= new JArray());
                    var old = quests.FirstOrDefault(q => (string) q["Id"] == (string) args["QuestId"]) ??
                              throw new ScriptError($"No quest {args["QuestId"]}");
                    Spend(p, "QT", 1);
                    var fresh = (JObject) Rules["QuestPool"].FirstOrDefault(q => quests.All(h => (string) h["TechnicalName"] != (string) q["TechnicalName"]))
                                    ?.DeepClone() ?? throw new ScriptError("No other quest to give");
                    fresh["Id"] = NewItemId();
                    old.Replace(fresh);
                    return fresh;
                }
                case "CollectQuestReward":
                {
                    var quest = (s["Quests"] as JArray ?? new JArray()).FirstOrDefault(q => (string) q["TechnicalName"] == (string) args["QuestTechnicalName"]) ??
                                throw new ScriptError($"No quest {args["QuestTechnicalName"]}");
                    if ((bool?) quest["IsRewardCollected"] == true || ((int?) quest["Progress"] ?? 0) < ((int?) quest["Goal"] ?? 0))
                        throw new ScriptError($"Quest {quest["TechnicalName"]} has no reward to collect");
                    quest["IsRewardCollected"] = true;
                    Grant(p, s, quest["Reward"], Log);
                    return null;
                }
                case "SetPlayerAvatar":
                    s["PlayerPortrait"] = args["PlayerPortrait"];
                    return null;
                case "PvpTutorialFinished":
                    s["PvpTutorialShown"] = true;
                    return null;
                case "MarkAsValidUser":
                    s["ValidUser"] = true;
                    return null;
                default:
                    throw new ScriptError($"No function named {name} was found to execute", "CloudScriptNotFound");
            }
        }

        private JToken PveMissionComplete(PlayerRecord p, JObject s, JObject args, Action<string> log)
        {
            var missionId = (string) args["MissionId"];
            var difficulty = (string) args["MissionDifficulty"];
            if (p.CurrentMission != $"{missionId}/{difficulty}")
            {
                log($"Mission {missionId}/{difficulty} was not started");
                return null;
            }

            p.CurrentMission = null;
            var missions = p.GetReadOnly("Missions") ?? new JObject();
            var chests = (missions["MissionChests"] as JArray ?? new JArray()).FirstOrDefault(c => (string) c["m"] == missionId);
            var chestName = (string) chests?[difficulty == "Hard" ? "hc" : difficulty == "Medium" ? "mc" : "nc"];
            if (!(bool) args["IsVictory"])
                return new JObject {["NextChest"] = chestName};

            var challenges = (args["FulfilledChallenges"] as JArray ?? new JArray()).Select(c => c.ToString()).ToList();
            EditMission(p, missionId, m =>
            {
                m[difficulty + "Stars"] = Math.Max((int?) m[difficulty + "Stars"] ?? 0, Math.Min(3, 1 + challenges.Count));
                m[difficulty + "Challenges"] = new JArray(((m[difficulty + "Challenges"] as JArray)?.Select(c => c.ToString()) ?? Enumerable.Empty<string>())
                                                          .Union(challenges));
            });
            Progress(s, "PveVictory");
            if (chestName == null)
                return new JObject();
            var chest = AddItem(p, chestName, "Chest");
            log($"Mission {missionId} won, chest {chestName}");
            return new JObject {["NextChest"] = chestName, ["Chest"] = new JObject {["Id"] = chest.ItemInstanceId, ["TechnicalName"] = chestName}};
        }

        private JToken PurchaseShopItem(PlayerRecord p, JObject s, JObject args, Action<string> log)
        {
            var shop = p.GetReadOnly("Shop") ?? throw new ScriptError("No shop");
            var id = (string) args["ItemId"];
            var item = (shop["Items"] as JArray ?? new JArray()).FirstOrDefault(i => (string) i["Id"] == id) ?? throw new ScriptError($"No shop item {id}");
            var price = item["Price"];
            if ((string) price?["Currency"] != (string) args["VirtualCurrency"] || (int?) price?["Amount"] != (int?) args["Price"])
                throw new ScriptError($"Shop item {id} costs {price?["Amount"]} {price?["Currency"]}");
            if ((bool?) item["IsSingleOffer"] == true && (bool?) item["IsPurchased"] == true)
                throw new ScriptError($"Shop item {id} is sold out");
            Spend(p, (string) price["Currency"], (int) price["Amount"]);

            var trophies = new JArray();
            if (!string.IsNullOrEmpty((string) item["Chest"]))
                foreach (var t in Grant(p, s, ChestContents((string) item["Chest"]), log))
                    trophies.Add(t);
            if (!string.IsNullOrEmpty((string) item["Card"]))
                trophies.Add(Grant(p, s, new JArray(new JObject {["Type"] = "CARD", ["TechnicalName"] = item["Card"]}), log)[0]);
            if (item["Grants"] is JObject grants && ((int?) grants["Amount"] ?? 0) > 0)
                trophies.Add(Grant(p, s, grants, log)[0]);

            item["IsPurchased"] = true;
            p.SetReadOnly("Shop", shop);
            return new JObject {["Trophies"] = trophies};
        }

        private JArray ChestContents(string chest)
        {
            return Rules["Chests"]?[chest ?? ""] as JArray ?? throw new ScriptError($"Unknown chest {chest}");
        }

        /// <summary>Grants trophies ({Type, TechnicalName} cards, or {CurrencyCode, CurrencyAmount}) or currency values ({Currency, Amount}).</summary>
        private JArray Grant(PlayerRecord p, JObject s, JToken what, Action<string> log)
        {
            var granted = new JArray();
            foreach (var t in what is JArray list ? list.ToList() : what == null ? new List<JToken>() : new List<JToken> {what})
            {
                var trophy = (JObject) t.DeepClone();
                if (trophy["Currency"] != null)
                {
                    var code = (string) trophy["Currency"];
                    trophy = new JObject
                    {
                        ["Type"] = CurrencyTrophyTypes.TryGetValue(code, out var type) ? type : "NONE",
                        ["CurrencyCode"] = code, ["CurrencyAmount"] = trophy["Amount"]
                    };
                }

                if ((string) trophy["Type"] == "CARD")
                {
                    var card = (string) trophy["TechnicalName"];
                    var duplicate = p.Inventory.Any(i => i.ItemClass == "Card" && i.ItemId == card);
                    var item = AddItem(p, card, "Card");
                    trophy["Id"] = item.ItemInstanceId;
                    trophy["IsDuplicate"] = duplicate;
                    if (duplicate)
                        ((JArray) (s["Duplicates"] ??= new JArray())).Add(item.ItemInstanceId);
                    log($"Card {card} {item.ItemInstanceId}{(duplicate ? " (duplicate)" : "")}");
                }
                else if (trophy["CurrencyCode"] != null)
                {
                    AddCurrency(p, (string) trophy["CurrencyCode"], (int?) trophy["CurrencyAmount"] ?? 0);
                    log($"{trophy["CurrencyAmount"]} {trophy["CurrencyCode"]}");
                }

                granted.Add(trophy);
            }

            return granted;
        }

        private ItemInstance AddItem(PlayerRecord p, string itemId, string itemClass)
        {
            var item = new ItemInstance
            {
                ItemId = itemId, ItemClass = itemClass, ItemInstanceId = NewItemId(), CatalogVersion = CatalogVersion, PurchaseDate = UtcNow()
            };
            p.Inventory.Add(item);
            return item;
        }

        private static void AddCurrency(PlayerRecord p, string code, int amount)
        {
            p.Currencies[code] = p.Currency(code) + amount;
        }

        private static void Spend(PlayerRecord p, string code, int amount)
        {
            if (p.Currency(code) < amount)
                throw new ScriptError($"Not enough {code}: {p.Currency(code)} < {amount}");
            p.Currencies[code] = p.Currency(code) - amount;
        }

        private static void EditMission(PlayerRecord p, string missionId, Action<JObject> edit)
        {
            var missions = p.GetReadOnly("Missions") ?? new JObject();
            var list = (JArray) (missions["Missions"] ??= new JArray());
            var mission = (JObject) list.FirstOrDefault(m => (string) m["Id"] == missionId);
            if (mission == null)
                list.Add(mission = new JObject {["Id"] = missionId});
            edit(mission);
            p.SetReadOnly("Missions", missions);
        }

        /// <summary>Advances the held quests whose Type is the event that happened.</summary>
        private static void Progress(JObject s, string type)
        {
            foreach (var quest in s["Quests"] as JArray ?? new JArray())
                if ((string) quest["Type"] == type && ((int?) quest["Progress"] ?? 0) < ((int?) quest["Goal"] ?? 0))
                    quest["Progress"] = ((int?) quest["Progress"] ?? 0) + 1;
        }

        private static DateTime? ParseTime(JToken time)
        {
            return DateTime.TryParse((string) time, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                out var result)
                ? result
                : (DateTime?) null;
        }
    }
}
