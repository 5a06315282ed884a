// Stand-in for the game's PlayFab server: an HTTP server on 127.0.0.1 that keeps title data, the catalog and players in memory.
//
// Public API (for tests and the example):
//   using var server = new PlayFabServerStandIn();   // loads NewPlayer.json (next to this assembly): sections Player, Rules, Catalog
//   server.Start();                                  // picks a free port; server.Url = "http://127.0.0.1:<port>"
//   PlayFabSettings.ProductionEnvironmentUrl = server.Url;
//   Dispose()                                        // stops it
// Title data and configs:
//   Dictionary<string,string> TitleData              // title data key -> value
//   SetConfig(key, text)                             // TitleData[key] = base64(gzip(UTF-8 text)); TitleData["configHashes"] = the client's
//                                                    // serialized map {"keys":[<key>...],"values":[<SHA-1 hex of the text>...]} over every config set so far
//   SetConfigs(directory)                            // SetConfig(<file name without extension>, <file text>) for each file in it
//   List<CatalogItem> Catalog; string CatalogVersion = "Cards-0"
// Switches:
//   bool RefuseLogins                                // every Login* call fails (AccountBanned)
//   bool Maintenance; TimeSpan MaintenanceEnd        // CheckMaintenance answers {IsMaintenance, MaintenanceEnd = MaintenanceEnd in ms}
//   string MinClientVersion = "0.9"                  // StartSession answers whether the sent Version is at least this
//   HashSet<string> FailingFunctions                 // cloud-script functions that answer a script error (Error "JavascriptException")
//   Func<DateTime> UtcNow                            // the server's clock (GetServerTime, timers)
//   JObject NewPlayer                                // the record a new player starts with (NewPlayer.json "Player"); edit before login
//   JObject Rules                                    // server-side rules (NewPlayer.json "Rules": chest contents, prices, opponents pool...)
//   event Action<PlayerRecord> PlayerCreated         // runs when a login creates a player, before the login answers
// Players:
//   IReadOnlyList<PlayerRecord> Players (creation order); PlayerRecord GetPlayer(playFabId)
//   PlayerRecord: PlayFabId, CustomId, AndroidDeviceId, Email, Password, DisplayName, UserData / ReadOnlyData (key -> JSON text),
//     Inventory (ItemInstance), Currencies (code -> amount), RechargeTimes ("SP"), Statistics ("PvP_Points"), PushToken, PushUserId,
//     CurrentMatchId, CurrentMission, Calls (each cloud-script call: function name and parameter);
//     ClientData / ServerData (JObject copies of UserData / ReadOnlyData "PlayerData"; assign to store), GetReadOnly/SetReadOnly(key),
//     GetUserData/SetUserData(key), Currency(code).
// Routes: POST /Client/<ApiName> with JSON body and the X-Authentication session ticket (from the login); answers the envelope
//   {code, status, data} or {code, status, error, errorCode, errorMessage}.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab.Server
{
    public sealed partial class PlayFabServerStandIn : IDisposable
    {
        public const string DataFileName = "NewPlayer.json";

        public string Url { get; private set; }
        public string TitleId = "STANDIN";
        public readonly Dictionary<string, string> TitleData = new Dictionary<string, string>();
        public readonly List<CatalogItem> Catalog;
        public string CatalogVersion = "Cards-0";

        public bool RefuseLogins;
        public bool Maintenance;
        public TimeSpan MaintenanceEnd;
        public string MinClientVersion = "0.9";
        public readonly HashSet<string> FailingFunctions = new HashSet<string>();
        public Func<DateTime> UtcNow = () => DateTime.UtcNow;
        public JObject NewPlayer;
        public JObject Rules;
        public event Action<PlayerRecord> PlayerCreated;

        public IReadOnlyList<PlayerRecord> Players => _players;

        private readonly List<PlayerRecord> _players = new List<PlayerRecord>();
        private readonly Dictionary<string, string> _configHashes = new Dictionary<string, string>();
        private HttpListener _listener;
        private Thread _thread;

        internal static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new StringEnumConverter(),
                new IsoDateTimeConverter {DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'FFF'Z'"}
            }
        });

        public PlayFabServerStandIn(string dataFile = null)
        {
            dataFile ??= Path.Combine(AppContext.BaseDirectory, DataFileName);
            var data = JObject.Parse(File.ReadAllText(dataFile));
            NewPlayer = (JObject) data["Player"];
            Rules = (JObject) data["Rules"];
            Catalog = data["Catalog"].ToObject<List<CatalogItem>>(Json);
        }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            Url = $"http://127.0.0.1:{port}";
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _thread = new Thread(Serve) {IsBackground = true, Name = "PlayFab server stand-in"};
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _thread.Join(1000);
            _listener = null;
        }

        public PlayerRecord GetPlayer(string playFabId)
        {
            lock (_players)
                return _players.Find(p => p.PlayFabId == playFabId);
        }

        public void SetConfig(string key, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
                    gzip.Write(bytes, 0, bytes.Length);
                TitleData[key] = Convert.ToBase64String(output.ToArray());
            }

            _configHashes[key] = Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant();
            TitleData["configHashes"] = JsonConvert.SerializeObject(new {keys = _configHashes.Keys, values = _configHashes.Values});
        }

        public void SetConfigs(string directory)
        {
            foreach (var file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal))
                SetConfig(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                int code;
                JObject envelope;
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var path = context.Request.Url.AbsolutePath.TrimEnd('/');
                    var api = path.StartsWith("/Client/") ? path.Substring("/Client/".Length) : path;
                    var request = string.IsNullOrWhiteSpace(body)
                        ? new JObject()
                        : JsonConvert.DeserializeObject<JObject>(body, new JsonSerializerSettings {DateParseHandling = DateParseHandling.None}) ?? new JObject();
                    object data;
                    lock (_players)
                        data = Handle(api, request, context.Request.Headers["X-Authentication"]);
                    code = 200;
                    envelope = new JObject {["code"] = 200, ["status"] = "OK", ["data"] = JToken.FromObject(data, Json)};
                }
                catch (ApiError e)
                {
                    code = e.HttpCode;
                    envelope = new JObject
                    {
                        ["code"] = e.HttpCode, ["status"] = e.HttpCode == 401 ? "Unauthorized" : "BadRequest",
                        ["error"] = e.Error, ["errorCode"] = e.ErrorCode, ["errorMessage"] = e.Message
                    };
                }
                catch (Exception e)
                {
                    code = 500;
                    envelope = new JObject
                    {
                        ["code"] = 500, ["status"] = "InternalServerError", ["error"] = "InternalServerError",
                        ["errorCode"] = 1110, ["errorMessage"] = e.ToString()
                    };
                }

                try
                {
                    var bytes = Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None));
                    context.Response.StatusCode = code;
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // the client went away
                }
            }
        }

        private sealed class ApiError : Exception
        {
            public readonly int HttpCode;
            public readonly string Error;
            public readonly int ErrorCode;

            public ApiError(string error, int errorCode, string message, int httpCode = 400) : base(message)
            {
                Error = error;
                ErrorCode = errorCode;
                HttpCode = httpCode;
            }
        }

        private object Handle(string api, JObject request, string ticket)
        {
            switch (api)
            {
                case "LoginWithCustomID":
                {
                    var id = Required(request, "CustomId");
                    return Login(request, p => p.CustomId == id, p => p.CustomId = id);
                }
                case "LoginWithAndroidDeviceID":
                {
                    var id = Required(request, "AndroidDeviceId");
                    return Login(request, p => p.AndroidDeviceId == id, p => p.AndroidDeviceId = id);
                }
                case "LoginWithEmailAddress":
                {
                    var email = Required(request, "Email");
                    return Login(request, p => p.Email == email && p.Password == (string) request["Password"], null);
                }
            }

            var player = string.IsNullOrEmpty(ticket) ? null : _players.Find(p => p.SessionTicket == ticket);
            if (player == null)
                throw new ApiError("NotAuthenticated", 1074, "This API method requires a valid session ticket.", 401);

            switch (api)
            {
                case "GetPlayerCombinedInfo":
                {
                    var target = request["PlayFabId"] == null ? player : GetPlayer((string) request["PlayFabId"]) ??
                        throw new ApiError("AccountNotFound", 1001, "User not found");
                    return new GetPlayerCombinedInfoResult
                    {
                        PlayFabId = target.PlayFabId,
                        InfoResultPayload = Payload(target, request["InfoRequestParameters"]?.ToObject<GetPlayerCombinedInfoRequestParams>(Json))
                    };
                }
                case "GetTitleData":
                {
                    var keys = request["Keys"]?.ToObject<List<string>>();
                    return new GetTitleDataResult
                    {
                        Data = keys == null
                            ? new Dictionary<string, string>(TitleData)
                            : keys.Where(TitleData.ContainsKey).Distinct().ToDictionary(k => k, k => TitleData[k])
                    };
                }
                case "GetCatalogItems":
                {
                    var version = (string) request["CatalogVersion"] ?? CatalogVersion;
                    return new GetCatalogItemsResult {Catalog = version == CatalogVersion ? Catalog : new List<CatalogItem>()};
                }
                case "UpdateUserData":
                {
                    // This stub does not read the request's Permission field, so every key is
                    // stored the same way. PlayFab stores keys as Private unless the request sets
                    // Permission to Public.
                    var values = request["Data"]?.ToObject<Dictionary<string, string>>() ?? new Dictionary<string, string>();
                    foreach (var kv in values)
                    {
                        if (kv.Value == null)
                            player.UserData.Remove(kv.Key);
                        else
                            player.UserData[kv.Key] = kv.Value;
                    }

                    foreach (var key in request["KeysToRemove"]?.ToObject<List<string>>() ?? new List<string>())
                        player.UserData.Remove(key);
                    return new UpdateUserDataResult {DataVersion = ++player.DataVersion};
                }
                case "UpdateUserTitleDisplayName":
                {
                    var name = (string) request["DisplayName"];
                    // This stub refuses only a missing or empty name. PlayFab also rejects display
                    // names outside 3 to 25 characters and names another player already holds.
                    if (string.IsNullOrEmpty(name))
                        throw new ApiError("InvalidParams", 1000, "Invalid input parameters: DisplayName");
                    player.DisplayName = name;
                    return new UpdateUserTitleDisplayNameResult {DisplayName = name};
                }
                case "ExecuteCloudScript":
                    return ExecuteCloudScript(player, (string) request["FunctionName"], request["FunctionParameter"]);
                default:
                    throw new ApiError("APINotEnabledForGameClientAccess", 1083, $"The API {api} is not served by the stand-in.", 404);
            }
        }

        private static string Required(JObject request, string name)
        {
            var value = (string) request[name];
            if (string.IsNullOrEmpty(value))
                throw new ApiError("InvalidParams", 1000, $"Invalid input parameters: {name} is required");
            return value;
        }

        private LoginResult Login(JObject request, Predicate<PlayerRecord> match, Action<PlayerRecord> link)
        {
            if (RefuseLogins)
                throw new ApiError("AccountBanned", 1002, "The server refuses logins.");

            var player = _players.Find(match);
            var created = false;
            if (player == null)
            {
                if (link == null)
                    throw new ApiError("InvalidEmailOrPassword", 1142, "Invalid email address or password");
                if (request["CreateAccount"]?.Value<bool?>() != true)
                    throw new ApiError("AccountNotFound", 1001, "User not found");
                player = CreatePlayer();
                link(player);
                created = true;
                PlayerCreated?.Invoke(player);
            }

            var lastLogin = player.LastLogin;
            player.LastLogin = UtcNow();
            player.SessionTicket = $"{player.PlayFabId}-{Guid.NewGuid():N}";
            return new LoginResult
            {
                PlayFabId = player.PlayFabId,
                SessionTicket = player.SessionTicket,
                NewlyCreated = created,
                LastLoginTime = lastLogin,
                InfoResultPayload = Payload(player, request["InfoRequestParameters"]?.ToObject<GetPlayerCombinedInfoRequestParams>(Json))
            };
        }

        private GetPlayerCombinedInfoResultPayload Payload(PlayerRecord p, GetPlayerCombinedInfoRequestParams flags)
        {
            if (flags == null)
                return null;
            return new GetPlayerCombinedInfoResultPayload
            {
                AccountInfo = flags.GetUserAccountInfo
                    ? new UserAccountInfo
                    {
                        PlayFabId = p.PlayFabId,
                        Created = p.Created,
                        TitleInfo = new UserTitleInfo {DisplayName = p.DisplayName, Created = p.Created, LastLogin = p.LastLogin},
                        PrivateInfo = new UserPrivateAccountInfo {Email = p.Email},
                        CustomIdInfo = p.CustomId == null ? null : new UserCustomIdInfo {CustomId = p.CustomId},
                        AndroidDeviceInfo = p.AndroidDeviceId == null ? null : new UserAndroidDeviceInfo {AndroidDeviceId = p.AndroidDeviceId}
                    }
                    : null,
                TitleData = flags.GetTitleData
                    ? TitleData.Where(kv => flags.TitleDataKeys == null || flags.TitleDataKeys.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value)
                    : null,
                UserInventory = flags.GetUserInventory ? p.Inventory.ToList() : null,
                UserVirtualCurrency = flags.GetUserVirtualCurrency ? new Dictionary<string, int>(p.Currencies) : null,
                UserVirtualCurrencyRechargeTimes = flags.GetUserVirtualCurrency
                    ? new Dictionary<string, VirtualCurrencyRechargeTime>(p.RechargeTimes)
                    : null,
                UserData = flags.GetUserData ? Records(p.UserData, flags.UserDataKeys, p, UserDataPermission.Public) : null,
                UserDataVersion = p.DataVersion,
                UserReadOnlyData = flags.GetUserReadOnlyData ? Records(p.ReadOnlyData, flags.UserReadOnlyDataKeys, p, UserDataPermission.Private) : null,
                UserReadOnlyDataVersion = p.DataVersion,
                PlayerStatistics = flags.GetPlayerStatistics
                    ? p.Statistics.Select(s => new StatisticValue {StatisticName = s.Key, Value = s.Value}).ToList()
                    : null,
                PlayerProfile = flags.GetPlayerProfile
                    ? new PlayerProfileModel {PlayerId = p.PlayFabId, DisplayName = p.DisplayName, Created = p.Created, LastLogin = p.LastLogin}
                    : null
            };
        }

        private static Dictionary<string, UserDataRecord> Records(Dictionary<string, string> data, List<string> keys, PlayerRecord p,
            UserDataPermission permission)
        {
            // Each record gets the player's creation time as LastUpdated and the permission passed
            // in, which is Public for all UserData. PlayFab instead reports when each key was last
            // written and the permission it was stored with.
            return data.Where(kv => keys == null || keys.Contains(kv.Key))
                       .ToDictionary(kv => kv.Key, kv => new UserDataRecord {Value = kv.Value, LastUpdated = p.Created, Permission = permission});
        }

        private PlayerRecord CreatePlayer()
        {
            var now = UtcNow();
            var start = (JObject) NewPlayer.DeepClone();
            var p = new PlayerRecord
            {
                PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(),
                Created = now,
                DisplayName = (string) start["DisplayName"]
            };

            foreach (var kv in (JObject) start["UserData"] ?? new JObject())
                p.UserData[kv.Key] = kv.Value.Type == JTokenType.String ? (string) kv.Value : kv.Value.ToString(Formatting.None);
            foreach (var kv in (JObject) start["UserReadOnlyData"] ?? new JObject())
                p.ReadOnlyData[kv.Key] = kv.Value.Type == JTokenType.String ? (string) kv.Value : kv.Value.ToString(Formatting.None);
            foreach (var item in start["Inventory"]?.ToObject<List<ItemInstance>>(Json) ?? new List<ItemInstance>())
            {
                item.ItemInstanceId ??= NewItemId();
                item.CatalogVersion ??= CatalogVersion;
                item.PurchaseDate ??= now;
                p.Inventory.Add(item);
            }

            foreach (var kv in start["VirtualCurrency"]?.ToObject<Dictionary<string, int>>() ?? new Dictionary<string, int>())
                p.Currencies[kv.Key] = kv.Value;
            foreach (var kv in start["RechargeTimes"]?.ToObject<Dictionary<string, VirtualCurrencyRechargeTime>>(Json) ??
                               new Dictionary<string, VirtualCurrencyRechargeTime>())
            {
                kv.Value.RechargeTime = now.AddSeconds(kv.Value.SecondsToRecharge);
                p.RechargeTimes[kv.Key] = kv.Value;
            }

            foreach (var kv in start["Statistics"]?.ToObject<Dictionary<string, int>>() ?? new Dictionary<string, int>())
                p.Statistics[kv.Key] = kv.Value;

            // The server's own times start from the moment the player is created.
            var server = p.ServerData;
            server["PlayerId"] = p.PlayFabId;
            server["LastMineReset"] = Time(now);
            server["NextDailyChest"] = Time(now);
            server["NextEventsReset"] = Time(now.AddHours((double) Rules["EventsResetHours"]));
            server["NextDailyQuest"] = Time(now.AddHours((double) Rules["DailyQuestHours"]));
            p.ServerData = server;
            var shop = p.GetReadOnly("Shop");
            if (shop != null)
            {
                shop["FreeChestReady"] = Time(now);
                p.SetReadOnly("Shop", shop);
            }

            _players.Add(p);
            return p;
        }

        internal static string Time(DateTime utc) => utc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");

        internal static string NewItemId() => Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
    }

    /// <summary>One player as the server stand-in keeps it; tests may read and change every part between calls.</summary>
    public sealed class PlayerRecord
    {
        public string PlayFabId;
        public string CustomId;
        public string AndroidDeviceId;
        public string Email;
        public string Password;
        public string DisplayName;
        public string SessionTicket;
        public DateTime Created;
        public DateTime? LastLogin;
        public uint DataVersion;

        /// <summary>Client-writable records (key -> JSON text); "PlayerData" holds the ClientData.</summary>
        public readonly Dictionary<string, string> UserData = new Dictionary<string, string>();

        /// <summary>Server-only records (key -> JSON text): "PlayerData" (ServerData), "Missions", "CardsExperience", "Shop".</summary>
        public readonly Dictionary<string, string> ReadOnlyData = new Dictionary<string, string>();

        public readonly List<ItemInstance> Inventory = new List<ItemInstance>();
        public readonly Dictionary<string, int> Currencies = new Dictionary<string, int>();
        public readonly Dictionary<string, VirtualCurrencyRechargeTime> RechargeTimes = new Dictionary<string, VirtualCurrencyRechargeTime>();
        public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();

        public string PushToken;
        public string PushUserId;
        /// <summary>Set by StartPvpMatch, cleared by FinishPvpMatch.</summary>
        public string CurrentMatchId;
        /// <summary>"MissionId/MissionDifficulty" set by PveMissionStarted, cleared by PveMissionComplete.</summary>
        public string CurrentMission;

        /// <summary>Every cloud-script call of this player: function name and parameter (null when none was sent).</summary>
        public readonly List<KeyValuePair<string, JToken>> Calls = new List<KeyValuePair<string, JToken>>();

        public JObject ClientData
        {
            get => GetUserData("PlayerData");
            set => SetUserData("PlayerData", value);
        }

        public JObject ServerData
        {
            get => GetReadOnly("PlayerData");
            set => SetReadOnly("PlayerData", value);
        }

        public int Currency(string code) => Currencies.TryGetValue(code, out var amount) ? amount : 0;

        public JObject GetUserData(string key) => Parse(UserData, key);
        public JObject GetReadOnly(string key) => Parse(ReadOnlyData, key);
        public void SetUserData(string key, object value) => UserData[key] = Text(value);
        public void SetReadOnly(string key, object value) => ReadOnlyData[key] = Text(value);

        private static JObject Parse(Dictionary<string, string> data, string key)
        {
            return data.TryGetValue(key, out var text) && !string.IsNullOrEmpty(text)
                ? JsonConvert.DeserializeObject<JObject>(text, new JsonSerializerSettings {DateParseHandling = DateParseHandling.None})
                : null;
        }

        private static string Text(object value)
        {
            return value as string ?? JToken.FromObject(value, PlayFabServerStandIn.Json).ToString(Formatting.None);
        }
    }
}
