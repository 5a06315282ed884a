/*
 * Connects the game client to PlayFab: it logs the player in, checks for server maintenance,
 * starts a session, fills the shared GameState from server data, and then relays gameplay messages
 * to cloud script functions. LoadGameStateManager must run first, because it creates _game and
 * fills _clientData, and every handler added by InitMessageHandlers reads or changes those two
 * objects. A session starts with a client version check, then a config sync, then three parallel
 * requests for server time, player data and the card catalog. Server replies go back to the game
 * as response messages. Most failures end in a reboot message box, and a too-low client version is
 * recorded on the game instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zlib;
using PlayFab;
using PlayFab.ClientModels;
using Terminus.ApplicationLifetime.Common;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Core.Helper;
using Terminus.Extensions;
using Terminus.Game;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.Game.Tutorial;
using Terminus.Infrastructure;
using Terminus.Infrastructure.Platforms;
using Terminus.UI;
using Terminus.UI.ModalWindows;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

namespace Terminus.Game.PlayFab
{
    public sealed class PlayFabLogic
    {
        /// <summary>
        /// Interval of the repeating maintenance poll set up by SchedulePeriodicMaintananceCheck;
        /// one tick fires 20 minutes after scheduling and then every 20 minutes.
        /// </summary>
        private readonly TimeSpan _maintenanceCheckTime = TimeSpan.FromMinutes(20);
        public const string TitleId = "YOUR_PLAYFAB_TITLE_ID";
        /// <summary>
        /// PlayerPrefs key that holds the JSON map of config names to hashes from the last
        /// completed sync; UpdateConfigs compares the server map against it.
        /// </summary>
        private const string ConfigHashesPlayerPrefsKey = "";

        private readonly string _titleId;
        private readonly ScenesLoader _scenesLoader;
        /// <summary>
        /// Static, so the store GameObject made by InitIAP outlives any one PlayFabLogic instance,
        /// and a later instance does not create a second store listener.
        /// </summary>
        private static GameObject _iap;
        private string _playerId;
        public string PlayerId => _playerId;
        private string _playerDisplayName;
        public string PlayerDisplayName => _playerDisplayName;
        /// <summary>
        /// Local copy of the player's writable "PlayerData" record. Handlers change single fields
        /// on it and then send the whole object back through UpdateClientData, so every save
        /// carries every field.
        /// </summary>
        private ClientData _clientData;
        private List<ItemInstance> _playerInventory;
        private List<CatalogItem> _catalogItems;
        /// <summary>
        /// Remaining offer time read from read-only data in ProcessPlayerDataAsync; it is reset to
        /// null on each load, so a missing or unparsable value never leaves an old one behind.
        /// </summary>
        private TimeSpan? _offerTimeRemains;
        /// <summary>
        /// Server-backed game state created at login; null until the login result arrives, and read
        /// by CheckMaintenance, InitIAP and nearly every message handler.
        /// </summary>
        private GameState _game;
        /// <summary>
        /// Guards InitPushNotifications so the OneSignal setup and observer subscriptions happen at
        /// most once per instance.
        /// </summary>
        private bool _isPushInited;
        /// <summary>
        /// Subscription of the periodic maintenance poll; it is kept so a new schedule can dispose
        /// the old one first.
        /// </summary>
        private IDisposable _checkMaintenance; 

        /// <summary>
        /// Serializable so Unity's JsonUtility can map it: the store name, the transaction id, and
        /// a payload object.
        /// </summary>
        [Serializable]
        private class Receipt
        {
            public string Store;
            public string TransactionID;
            public ReceiptPayload Payload;
        }

        /// <summary>
        /// Inner receipt payload with the raw json text and its signature, kept as plain strings
        /// for JsonUtility.
        /// </summary>
        [Serializable]
        private class ReceiptPayload
        {
            public string json;
            public string signature;
        }

        /// <summary>
        /// ItemClass strings that ProcessPlayerDataAsync matches against inventory items to split
        /// them into cards and chests; a catalog item whose class differs only in case or spelling
        /// lands in neither list.
        /// </summary>
        private class ItemClass
        {
            public const string Card = "Card";
            public const string Chest = "Chest";
            public const string CurrencyBundle = "CurrencyBundle";
        }

        /// <summary>
        /// Stores the scene loader used for every reboot box, and sets the title id both on the
        /// instance (used in login requests) and globally in PlayFabSettings for all later PlayFab
        /// calls.
        /// </summary>
        public PlayFabLogic(ScenesLoader scenesLoader, string titleId = TitleId)
        {
            _titleId = titleId;
            _scenesLoader = scenesLoader;
            PlayFabSettings.TitleId = titleId;
        }

        private void SchedulePeriodicMaintananceCheck()
        {
            // Disposing the previous subscription first keeps at most one polling timer alive when
            // scheduling runs again, for example after a reboot path calls LoadGameStateManager
            // again.
            _checkMaintenance?.Dispose();

            // Each tick runs a check and, if the server reports maintenance, shows the maintenance
            // reboot box. Errors are routed to OnGameError, and an error also ends this Rx
            // sequence, so polling stops until the next schedule.
            _checkMaintenance = Observable.Interval(_maintenanceCheckTime)
                                          .SelectMany(_ => 
                                           {
                                               // While the game is already flagged as in
                                               // maintenance, no server call is made and a fresh
                                               // result object is passed on.
                                               if (_game?.IsMaintenance == true)
                                               {
                                                   return Observable.Return(new CheckMaintenanceResult());
                                               }

                                               return CheckMaintenance();
                                           })
                                          .SelectMany(r =>
                                                      {
                                                          // A positive result opens the reboot box whose
                                                          // action reloads scenes through the scene loader.
                                                          if (r.IsMaintenance)
                                                          {
                                                              ApplicationUtility.DisplayRebootMessageBox(RebootReason.MaintenanceError, _scenesLoader.Reboot);
                                                          }

                                                          return Observable.ReturnUnit();
                                                      })
                                          .DoOnError(OnGameError)
                                          .Subscribe();
        }

        /// <summary>
        /// Coroutine entry for start-up. It logs in with the active auth policy, creates the server
        /// game for the returned PlayFab id, checks maintenance and, if there is none, runs
        /// StartSession. ToYieldInstruction(false) keeps an error from being thrown into the
        /// coroutine, so the caller always resumes and sees the outcome only through the game state
        /// manager: ActiveGame.IsLowVersion is set, or the server game is discarded by
        /// OnStartUpError.
        /// </summary>
        public IEnumerator LoadGameStateManager(GameStateManager gameStateManager)
        {
            // The polling timer is started before login; its first tick comes only after the full
            // interval.
            SchedulePeriodicMaintananceCheck();

            // Take(1) completes the chain after the first session result, so a longer-running
            // inner sequence cannot deliver more values.
            yield return PlayFabAuthProvider.GetActiveAuthPolicy()
                        .Login()
                        .SelectMany(loginResult =>
                                   {
                                       _playerId = loginResult.PlayFabId;
                                       _game = gameStateManager.CreateServerGame(_playerId);
                                       PlayFabAuthProvider.SetAccountInfo(loginResult.InfoResultPayload.AccountInfo);
                                       LogsManager.SetUserId(_playerId);

                                       if (loginResult.NewlyCreated)
                                       {
                                           MessageBus.NewPlayerCreated.Send(_playerId);
                                       }

                                       UnityEngine.Debug.Log(
                                           $"Login {_playerId}: {loginResult.InfoResultPayload.UserDataVersion}. IsNewlyCreated: {loginResult.NewlyCreated}");

                                       // During maintenance the session is not started and the
                                       // maintenance box is shown. The chain completes without
                                       // loading player data.
                                       return CheckMaintenance()
                                          .SelectMany(
                                                      r => r.IsMaintenance
                                                               ? Observable.ReturnUnit().Do(_ => MaintenanceReboot())
                                                               : StartSession(gameStateManager));
                                   })
                        .Take(1)
                        .DoOnError(e =>
                                   {
                                       // A PlayFab login error or a Facebook error switches the
                                       // auth provider back to the default platform, so the next
                                       // start-up attempt does not retry the failing method. Any
                                       // other error leaves the provider unchanged. Every error
                                       // then reaches OnStartUpError.
                                       if (e is LocalPlayFabException playFabException)
                                       {
                                           var errorCode = playFabException.ErrorCode;
                                           UnityEngine.Debug.LogWarning(
                                               $"Login failed with errorCode [{errorCode}], setting up default auth provider");

                                           PlayFabAuthProvider.SetDefaultAuthPlatformId();
                                       }

                                       else if (e is LocalFacebookException)
                                       {
                                           PlayFabAuthProvider.SetDefaultAuthPlatformId();
                                       }

                                       OnStartUpError(e, gameStateManager);
                                   })
                       .ToYieldInstruction(false);
        }

        /// <summary>
        /// Logs in with a custom id from PlayerCredentialsFactory, creating the account if it does
        /// not exist; the empty info request parameters ask for no extra combined info.
        /// </summary>
        private IObservable<LoginResult> LoginCustom()
        {
            var cd = PlayerCredentialsFactory.Create();

            // Logs only whether the id is set, never the id itself.
            UnityEngine.Debug.Log("PlayFabCustomId: " + (cd.PlayFabCustomId.IsNullOrEmpty() ? "empty" : "set"));

            return PlayFabRxAPI.LoginWithCustomID(
                new LoginWithCustomIDRequest()
                {
                    TitleId = _titleId,
                    CreateAccount = true,
                    CustomId = cd.PlayFabCustomId,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                });
        }

        /// <summary>
        /// Device-id login for Android. The id comes from PlayFabSettings.DeviceUniqueIdentifier,
        /// and CreateAccount makes an unknown device get a new account instead of an error.
        /// </summary>
        private IObservable<LoginResult> Login()
        {
            return PlayFabRxAPI.LoginWithAndroidDeviceID(
                new LoginWithAndroidDeviceIDRequest()
                {
                    TitleId = _titleId,
                    CreateAccount = true,
                    AndroidDeviceId = PlayFabSettings.DeviceUniqueIdentifier,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                });
        }

        /// <summary>
        /// Sets up OneSignal push notifications once and registers the device token with the
        /// server. The flag is set before the try, so a setup that throws is not retried. Errors
        /// are logged and swallowed, so a push failure never interrupts the session or a tutorial
        /// save.
        /// </summary>
        private void InitPushNotifications()
        {
            if (_isPushInited)
            {
                return;
            }
            _isPushInited = true;

            try
            {
                OneSignal.SetRequiresUserPrivacyConsent(false);

                // Replace 'YOUR_ONESIGNAL_APP_ID' with your OneSignal App ID.
                OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
                         .HandleNotificationReceived(notification =>
                                                     {
                                                         UnityEngine.Debug.Log(
                                                             $"[NotificationReceived] notification.payload.title: {notification.payload.title}, notification.payload.body: {notification.payload.body}, notification.displayType: {notification.displayType}");
                                                     })
                         .EndInit();

                // Subscribes the device and clears notifications already shown, so stale ones are
                // not left in the tray once the game is running.
                OneSignal.SetSubscription(true);
                OneSignal.ClearOneSignalNotifications();

                // Observers only log state changes; the in-focus option makes notifications that
                // arrive while the app is open still show as system notifications.
                OneSignal.permissionObserver += OneSignal_permissionObserver;
                OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;
                OneSignal.emailSubscriptionObserver += OneSignal_emailSubscriptionObserver;
                OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

                UnityEngine.Debug.Log("[StartSession] calling OneSignal.IdsAvailable");
                // When OneSignal reports its user id and push token, both are sent to the
                // "SetPushNotificationToken" cloud script. The subscription has an empty success
                // handler, and its errors are not routed to OnGameError, so a failed registration
                // does not reboot.
                OneSignal.IdsAvailable(
                    (string id, string token) =>
                    {
                        UnityEngine.Debug.Log($"[IdsAvailable] id: {id}, token: {token}");

                        var data = new Dictionary<string, object>
                        {
                            { "token", token },
                            { "userId", id }
                        };

                        PlayFabRxAPI.ExecuteCloudScript("SetPushNotificationToken", data).Subscribe(_ => { });
                    });
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Creates the store listener once per process and initializes purchasing with the current
        /// shop. It needs _game.Shop, so it must run after ProcessPlayerDataAsync has assigned the
        /// shop. The calls from ProcessPlayerDataAsync and from StartSession both land here, and
        /// the second one returns early.
        /// </summary>
        private void InitIAP()
        {
            if (_iap != null)
            {
                return;
            }

            var go = new GameObject {name = "Android store"};

            var al = go.AddComponent<StoreListener>();
            try
            {
                // DontDestroyOnLoad keeps the store object alive through scene reloads, which
                // matches the static _iap field.
                al.InitializePurchasing(_game.Shop);
                al.DontDestroyOnLoad();
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }

            // The object is recorded even when initialization threw, so a failed init is not
            // attempted again in this process.
            _iap = al.gameObject;
        }

        /// <summary>
        /// Subscribes PlayFab calls to game and UI message bus events. Each handler reads or
        /// changes _game or _clientData, so this must be called after LoadGameStateManager has
        /// loaded the player. Every subscription uses +=, so each call adds another full set of
        /// handlers and duplicates every server request; call it once. Request errors go to
        /// OnGameError, which shows the lost-connection reboot box.
        /// </summary>
        public void InitMessageHandlers()
        {
            // The game waits for LoginSuccessfulResponse, which is sent only after the
            // "LoginSuccessful" cloud script succeeds.
            MessageBus.LoginSuccessfulRequest.Receive +=
                () => PlayFabRxAPI.ExecuteCloudScript("LoginSuccessful")
                                  .DoOnError(OnGameError)
                                  .Subscribe(
                                             _ =>
                                             {
                                                 MessageBus.LoginSuccessfulResponse.Send();
                                                 UnityEngine.Debug.Log("Login successful");
                                             });

            MessageBus.MineUpgraded.Receive +=
                args => PlayFabRxAPI.ExecuteCloudScript("UpgradeMine")
                                    .DoOnError(OnGameError)
                                    .Subscribe(
                                               _ =>
                                               {
                                                   UnityEngine.Debug.Log("Mine upgraded");
                                               });

            MessageBus.MineRateUpgraded.Receive +=
                args => PlayFabRxAPI.ExecuteCloudScript("UpgradeMineRate")
                                    .DoOnError(OnGameError)
                                    .Subscribe(
                                               _ =>
                                               {
                                                   UnityEngine.Debug.Log("Mine Rate upgraded");
                                               });

            // Tells the server a PvE mission started with its id and difficulty, and then answers
            // the game with an empty response. The response is sent through the Send helper, so an
            // exception in a response handler becomes a game error instead of escaping the Rx
            // callback.
            MessageBus.PveBattleStartRequest.Receive += args =>
            {
                var data = new Dictionary<string, object>
                {
                    { "MissionId", args.MissionId },
                    { "MissionDifficulty", args.Difficulty }
                };

                PlayFabRxAPI.ExecuteCloudScript("PveMissionStarted", data)
                            .DoOnError(OnGameError)
                            .Subscribe(_ =>
                            {
                                Send(MessageBus.PveBattleStartResponse, MessageArgs.None);
                            });
            };

            // Reports the PvE result and fulfilled challenges to the "PveMissionComplete" cloud
            // script. The typed result carries the reward chest and the next chest.
            MessageBus.PveBattleFinishedRequest.Receive += args =>
            {
                var data = new Dictionary<string, object>
                {
                    { "MissionId", args.MissionId },
                    { "IsVictory", args.IsVictory },
                    { "MissionDifficulty", args.MissionDifficulty },
                    { "FulfilledChallenges", args.FulfilledChallenges }
                };

                PlayFabRxAPI.ExecuteCloudScript<PveBattleFinishedResponseData>(
                                new ExecuteCloudScriptRequest
                                {
                                    FunctionName = "PveMissionComplete",
                                    FunctionParameter = data
                                })
                            .DoOnError(OnGameError)
                            .Subscribe(r =>
                            {
                                // A null result sends no response at all, so a listener waiting
                                // for PveBattleFinishedResponse gets nothing in that case.
                                if (r != null)
                                {
                                    Send(MessageBus.PveBattleFinishedResponse, new PveBattleFinishedResponseMessageArgs
                                    (
                                        args.MissionId,
                                        args.MissionDifficulty,
                                        r.Chest,
                                        r.NextChest
                                    ));
                                }
                            });
            };

            // Records on the server that the unlock of this mission was shown; no response message
            // follows.
            MessageBus.PveMissionUnlockShown.Receive += args =>
            {
                var data = new Dictionary<string, object>
                {
                    { "MissionId", args.MissionId }
                };

                PlayFabRxAPI.ExecuteCloudScript(
                                         new ExecuteCloudScriptRequest()
                                         {
                                             FunctionName = "PveMissionUnlockShown",
                                             FunctionParameter = data
                                         })
                                    .DoOnError(OnGameError)
                                    .Subscribe(_ => { });
            };
            MessageBus.PveMissionDifficultyUnlockShown.Receive += args =>
            {
                var data = new Dictionary<string, object>
                {
                    { "MissionId", args.MissionId }
                };

                PlayFabRxAPI.ExecuteCloudScript(
                                         new ExecuteCloudScriptRequest()
                                         {
                                             FunctionName = "PveMissionDifficultyUnlockShown",
                                             FunctionParameter = data
                                         })
                                    .DoOnError(OnGameError)
                                    .Subscribe(_ => { });
            };

            // Saves the "Final" value only when it differs from the stored client data, so
            // repeated map views do not write to the server.
            MessageBus.MissionsMapShown.Receive += args =>
            {
                var final = _game.Final;
                if (_clientData.Final == final)
                {
                    return;
                }

                _clientData.Final = final;

                UpdateClientData(_clientData,
                                 result => { UnityEngine.Debug.Log($"Update player final: {final}"); });
            };

            // Copies the current tutorial state into client data and saves it. Tutorial progress
            // can make the game ready for push notifications, so the readiness check runs on every
            // stage; InitPushNotifications itself runs only once.
            MessageBus.TutorialStageFinished.Receive += args =>
            {
                var tutorial = _game.Tutorial;
                _clientData.Tutorial = tutorial;

                if (TutorialUtils.IsReadyToInitializePushNotifications(_game))
                {
                    InitPushNotifications();
                }

                UnityEngine.Debug.Log($"[TutorialStageFinished] tutorial = {tutorial}");
                UpdateClientData(_clientData,
                                 result => { UnityEngine.Debug.Log($"Update player tutorial: {tutorial}"); });
            };

            // Both card tutorial flags are copied together, so finishing either tutorial saves the
            // current value of both.
            MessageBus.TutorialFinished.Receive += args =>
            {
                _clientData.IsCardsUpgradeTutorialShown = _game.IsCardsUpgradeTutorialShown;
                _clientData.IsCardsCollectionTutorialShown = _game.IsCardsCollectionTutorialShown;

                UpdateClientData(_clientData,
                                 result => UnityEngine.Debug.Log($"Tutorial finished: {args.StageId}"));
            };

            MessageBus.ComicsShown.Receive += args =>
            {
                var comics = _game.Comics;
                _clientData.Comics = comics;

                UpdateClientData(_clientData,
                                 result => { UnityEngine.Debug.Log($"Update player comics: {comics}"); });
            };

            // The full current unit and card decks are sent rather than the single changed slot,
            // so the server always holds the whole deck. The unit-slot handler below sends the
            // same data.
            MessageBus.CardAssignedToSlot.Receive += args =>
            {
                var data = new Dictionary<string, object>
                {
                    { "UnitsDeck", _game.UnitsDeck.ToArray() },
                    { "CardsDeck", _game.CardsDeck.ToArray() }
                };

                PlayFabRxAPI.ExecuteCloudScript(
                                         new ExecuteCloudScriptRequest
                                         {
                                             FunctionName = "UpdatePlayerDeck",
                                             FunctionParameter = data
                                         })
                                    .DoOnError(OnGameError)
                                    .Subscribe(_ => { });
            };

            MessageBus.UnitAssignedToSlot.Receive += args =>
            {
                var data = new Dictionary<string, object>
                {
                    { "UnitsDeck", _game.UnitsDeck.ToArray() },
                    { "CardsDeck", _game.CardsDeck.ToArray() }
                };

                PlayFabRxAPI.ExecuteCloudScript(
                                         new ExecuteCloudScriptRequest
                                         {
                                             FunctionName = "UpdatePlayerDeck",
                                             FunctionParameter = data
                                         })
                                    .DoOnError(OnGameError)
                                    .Subscribe(_ => { });
            };

            // Marks every card the player owns as known. Distinct removes repeated technical
            // names, for example [a, a, b] becomes [a, b], so the next load shows no cards as new.
            MessageBus.CardsInfoShown.Receive += args =>
            {
                _clientData.KnownCards = _game.Cards.Select(c => c.TechnicalName).Distinct().ToList();

                UpdateClientData(_clientData, result => UnityEngine.Debug.Log("Reset new cards"));
            };

            // Builds the upgrade cost as one currency entry per non-empty card category. For
            // example, counts of 3 in one category and 0 in all others give a single entry with
            // that category's currency code and count 3.
            MessageBus.CardUpgrade.Receive += args =>
            {
                var cost = new List<CurrencyState>();

                foreach (var cat in args.CardsCount.GetNonEmptyCategories())
                {
                    cost.Add(new CurrencyState()
                    {
                        Code = cat.ToCurrencyCode(),
                        Count = args.CardsCount.GetCategory(cat)
                    });
                }

                var data = new Dictionary<string, object>
                {
                    { "TargetId", args.TargetId },
                    { "Currencies", cost.ToArray() }
                };

                PlayFabRxAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
                            {
                                FunctionName = "UpgradeCard",
                                FunctionParameter = data
                            })
                            .DoOnError(OnGameError)
                            .Subscribe(r => { });
            };

            // The cloud script result is handed to Log, so the server-side log lines and any
            // script error appear in the Unity log.
            MessageBus.MineCollected.Receive +=
                args => PlayFabRxAPI.ExecuteCloudScript("CollectMine")
                                    .DoOnError(OnGameError)
                                    .Subscribe(r => Log("Mine collected", r));

            // Asks the "OpenFlask" cloud script for cards and converts each returned trophy to the
            // save-load trophy type before sending MenhirCardsGranted.
            MessageBus.MenhirCardsRequested.Receive += args =>
                                                        PlayFabRxAPI.ExecuteCloudScript<MenhirCardsGrantedResponseData>("OpenFlask")
                                                                    .DoOnError(OnGameError)
                                                                    .Subscribe(r =>
                                                                    {
                                                                        Send(MessageBus.MenhirCardsGranted,
                                                                            new MenhirCardsGrantedMessageArgs(
                                                                                r.Trophies
                                                                                 .Select(t => (SaveLoad.TrophyState) t)
                                                                                 .ToArray()));
                                                                    });

            // The payload is an anonymous object with the slot index and the building name as a
            // string; the single reward in the reply is returned through args.With on
            // EventRewardPurchaseResponse.
            MessageBus.EventCardPurchaseRequest.Receive += args =>
            {
                var data = new
                {
                    SlotIndex = args.CardIndex,
                    Building = args.Building.ToString()
                };

                PlayFabRxAPI.ExecuteCloudScript<TrophyState>(
                                new ExecuteCloudScriptRequest
                                {
                                    FunctionName = "PurchaseEventBuildingSlot",
                                    FunctionParameter = data
                                })
                            .DoOnError(OnGameError)
                            .Subscribe(
                                       reward =>
                                       {
                                           Send(MessageBus.EventRewardPurchaseResponse,
                                               args.With((SaveLoad.TrophyState) reward));
                                       });
            };

            // Opens the chest with the given id on the server and answers with the granted
            // trophies. The chest's technical name is read from the local chest list when the
            // reply arrives, not from the server reply.
            MessageBus.OpenChestRequest.Receive += args =>
                                                   {
                                                       var data = new OpenChestArgs()
                                                       {
                                                           Id = args.Id
                                                       };

                                                       PlayFabRxAPI
                                                          .ExecuteCloudScript<OpenChestResult>(
                                                               new ExecuteCloudScriptRequest
                                                               {
                                                                   FunctionName = "OpenChest",
                                                                   FunctionParameter = data
                                                               })
                                                          .DoOnError(OnGameError)
                                                          .Subscribe(result =>
                                                                     {
                                                                         var chest = _game.Chests.Find(c => c.Id == args.Id);
                                                                         var handledArgs =
                                                                             new OpenChestResponseMessageArgs(
                                                                                 args.Id,
                                                                                 chest.TechnicalName,
                                                                                 args.Context,
                                                                                 result.Trophies
                                                                                       .Select(t => (SaveLoad.TrophyState) t)
                                                                                       .ToArray());
                                                                         Send(MessageBus.OpenChestResponse,
                                                                             handledArgs);
                                                                     });
                                                   };

            // Daily chests have no local id, so the response carries null as the id, the chest
            // name from the server, and the ChestsHub context.
            MessageBus.OpenDailyChestRequest.Receive += args => PlayFabRxAPI.ExecuteCloudScript<OpenChestResult>(
                                                                                 "OpenDailyChest")
                                                                            .DoOnError(OnGameError)
                                                                            .Subscribe(result =>
                                                                                       {
                                                                                           var handledArgs =
                                                                                               new
                                                                                                   OpenChestResponseMessageArgs(
                                                                                                       null,
                                                                                                       result.Chest,
                                                                                                       OpenChestContext
                                                                                                          .ChestsHub,
                                                                                                       result.Trophies
                                                                                                             .Select(t =>
                                                                                                                         (SaveLoad.TrophyState
                                                                                                                          ) t)
                                                                                                             .ToArray());
                                                                                           Send(MessageBus
                                                                                              .OpenDailyChestResponse,
                                                                                               handledArgs);
                                                                                       });

            // The tokens chest reply carries the opened chest, the rewards, and the technical name
            // of the next tokens chest, and all three are passed on in the response.
            MessageBus.OpenTokensChestRequest.Receive += args =>
                                                         {
                                                             PlayFabRxAPI.ExecuteCloudScript<OpenTokensChestResult>(
                                                                              "OpenTokensChest")
                                                                         .DoOnError(OnGameError)
                                                                         .Subscribe(result =>
                                                                                    {
                                                                                        var handledArgs =
                                                                                            new
                                                                                                OpenTokensChestResponseMessageArgs
                                                                                                   (
                                                                                                    result
                                                                                                       .Rewards.Chest,
                                                                                                    result
                                                                                                       .NextChestTechnicalName,
                                                                                                    result
                                                                                                       .Rewards
                                                                                                       .Trophies
                                                                                                       .Select(t =>
                                                                                                                   (SaveLoad.TrophyState
                                                                                                                    ) t)
                                                                                                       .ToArray());
                                                                                        Send(MessageBus
                                                                                           .OpenTokensChestResponse,
                                                                                            handledArgs);
                                                                                    });
                                                         };

            // Uses the callback API instead of the Rx one. The cloud script result must be a
            // CheckEventBuildingResult, or the client logs an error and reboots. When the server
            // reports no update, nothing changes and no response is sent.
            MessageBus.BuildingEventsRestartRequest.Receive += args =>
                                                               {
                                                                   PlayFabClientAPI.ExecuteCloudScript<
                                                                        CheckEventBuildingResult>(
                                                                        new ExecuteCloudScriptRequest
                                                                        {
                                                                            FunctionName = "CheckEventBuilding"
                                                                        },
                                                                        result =>
                                                                        {
                                                                            Log(
                                                                                "Reset event buildings",
                                                                                result);

                                                                            if (!(result.FunctionResult is
                                                                                  CheckEventBuildingResult
                                                                                      checkEventBuildingResult))
                                                                            {
                                                                                UnityEngine.Debug.LogError(
                                                                                    "Error during reset building events");
                                                                                Reboot();
                                                                                return;
                                                                            }

                                                                            // IsUpdated false means the events were not reset on
                                                                            // the server, so local state stays and no
                                                                            // BuildingEventsRestartResponse is sent.
                                                                            if (!checkEventBuildingResult
                                                                               .IsUpdated)
                                                                            {
                                                                                return;
                                                                            }

                                                                            // The rewards array must have at least three
                                                                            // entries, read in this fixed order: index 0 for the
                                                                            // Market, 1 for the Tavern, 2 for the Alchemist.
                                                                            var rewards =
                                                                                checkEventBuildingResult.Rewards;
                                                                            var now = TimeProvider.Now;

                                                                            // Each building gets a four-slot reward array with
                                                                            // only the last slot filled, and its NextUpdate set
                                                                            // to the local "now" taken once above, so all three
                                                                            // buildings share the same timestamp.
                                                                            _game.NextEventStart =
                                                                                checkEventBuildingResult.NextUpdate;

                                                                            var buildingEvent =
                                                                                _game.GetBuildingEvent(Building
                                                                                   .Market);
                                                                            buildingEvent.Rewards = new SaveLoad.TrophyState[]
                                                                            {
                                                                                null,
                                                                                null,
                                                                                null,
                                                                                rewards[0]
                                                                            };
                                                                            buildingEvent.NextUpdate = now;

                                                                            buildingEvent = _game.GetBuildingEvent(Building
                                                                                 .Tavern);
                                                                            buildingEvent.Rewards = new SaveLoad.TrophyState[]
                                                                            {
                                                                                null,
                                                                                null,
                                                                                null,
                                                                                rewards[1]
                                                                            };
                                                                            buildingEvent.NextUpdate = now;

                                                                            buildingEvent = _game.GetBuildingEvent(Building
                                                                                 .Alchemist);
                                                                            buildingEvent.Rewards = new SaveLoad.TrophyState[]
                                                                            {
                                                                                null,
                                                                                null,
                                                                                null,
                                                                                rewards[2]
                                                                            };
                                                                            buildingEvent.NextUpdate = now;

                                                                            Send(MessageBus.BuildingEventsRestartResponse,
                                                                                 MessageArgs.None);
                                                                        }, OnGameError);
                                                               };

            // isPaid is computed before the request from the opponents already held, so it
            // reflects whether a list existed when the search began, not after the reply.
            MessageBus.SearchPvpOpponentsRequest.Receive += _ =>
                                                            {
                                                                var isPaid = _game.Opponents != null &&
                                                                             _game.Opponents.Length > 0;
                                                                PlayFabRxAPI
                                                                   .ExecuteCloudScript<PvpOpponentData[]>(
                                                                        "SearchPvpOpponents")
                                                                   .DoOnError(OnGameError)
                                                                   .Subscribe(opponents =>
                                                                              {
                                                                                  // A null opponent list is treated as a game error,
                                                                                  // which reboots instead of sending an empty
                                                                                  // response.
                                                                                  if (opponents == null)
                                                                                  {
                                                                                      OnGameError(
                                                                                          new
                                                                                              InvalidDataException(
                                                                                                  "Returned opponents is null"));
                                                                                      return;
                                                                                  }
                                                                                  // Logs the count followed by one id per line; null
                                                                                  // entries are skipped in the log by the
                                                                                  // null-conditional access.
                                                                                  var sb = new
                                                                                          StringBuilder()
                                                                                             .AppendLine(
                                                                                                  $"Got {opponents.Length} opponents");
                                                                                  foreach (var op in opponents)
                                                                                  {
                                                                                      sb.AppendLine(op?.Id);
                                                                                  }

                                                                                  UnityEngine.Debug.Log(sb);

                                                                                  Send(MessageBus
                                                                                     .SearchPvpOpponentsResponse,
                                                                                          new
                                                                                              SearchPvpOpponentsResponseEventArgs(
                                                                                                  opponents
                                                                                                     .Select(
                                                                                                          CreatePlayerState)
                                                                                                     .ToArray(),
                                                                                                  isPaid));
                                                                              });
                                                            };

            // Starts a PvP match against the chosen opponent. The server's match id is stored on
            // the game so the finish request can name the same match.
            MessageBus.PvpBattleStartRequest.Receive += args =>
            {
                var scriptRequest = new ExecuteCloudScriptRequest
                {
                    FunctionName = "StartPvpMatch",
                    FunctionParameter = new
                    {
                        OpponentId = args.Opponent.Id
                    }
                };
                
                PlayFabRxAPI
                   .ExecuteCloudScript<PvpStartMatchResult>(
                        scriptRequest)
                   .DoOnError(OnGameError)
                   .Subscribe(startResult =>
                              {
                                  var matchId = startResult.MatchId;

                                  // An empty match id is only logged; it is still stored and sent
                                  // on, so the finish request would carry an empty id.
                                  if (string.IsNullOrEmpty(matchId))
                                  {
                                      UnityEngine.Debug.LogError("[PvpBattleStartRequest] matchId is empty!");
                                  }

                                  _game.CurrentMatchId = matchId;

                                  // Opponents stay null when the server sends none; otherwise each
                                  // one is mapped through CreatePlayerState.
                                  PlayerState[] opponents = null;
                                  if (startResult.Opponents != null)
                                  {
                                      opponents = startResult.Opponents
                                                             .Select(CreatePlayerState)
                                                             .ToArray();
                                  }

                                  Send(MessageBus.PvpBattleStartResponse,
                                      new PvpBattleStartResponseMessageArgs(
                                          startResult.ChestTechnicalName,
                                          matchId,
                                          opponents));
                              });
            };

            // Reports the PvP outcome for the stored match id and passes the returned chest state
            // on with the opponent taken from the request.
            MessageBus.PvpBattleFinishedRequest.Receive += args =>
            {
                PlayFabRxAPI.ExecuteCloudScript<ChestState[]>(
                                new ExecuteCloudScriptRequest
                                {
                                    FunctionName = "FinishPvpMatch",
                                    FunctionParameter = new
                                    {
                                        matchId = _game.CurrentMatchId,
                                        IsPlayerVictory = args.IsVictory
                                    }
                                })
                            .DoOnError(OnGameError)
                            .Subscribe(chestState =>
                                       {
                                           Send(MessageBus.PvpBattleFinishedResponse,
                                               new PvpBattleFinishedResponseMessageArgs(
                                                   args.Opponent, chestState));
                                       });

                // League pending data is saved right away, in parallel with the finish request,
                // not after the server reply.
                UpdateLeagueClientData();
            };

            // Handles a shop purchase. A missing store listener, shop or shop lists fails the
            // purchase at once. Offers and real-money items go through the store listener after
            // the TechLaunchBlock check. Every other item is bought with in-game currency through
            // the "PurchaseShopItem" cloud script, and the granted trophies are returned in a
            // successful response.
            MessageBus.ShopPurchaseRequest.Receive += args =>
            {
                UnityEngine.Debug.Log($"ShopPurchaseRequest ProductId [{args.ProductId}]");

                var sl = StoreListener.Instance;
                var shop = _game.Shop;
                if (sl == null)
                {
                    UnityEngine.Debug.LogError("StoreListener.Instance == null");
                    MessageBus.ShopPurchaseResponse.Send(
                        new ShopPurchaseResponseMessageArgs(args.ProductId, false));
                    return;
                }

                if (shop == null)
                {
                    UnityEngine.Debug.LogError("game.Shop == null");
                    MessageBus.ShopPurchaseResponse.Send(
                        new ShopPurchaseResponseMessageArgs(args.ProductId, false));
                    return;
                }

                if (shop.Items == null || shop.Offers == null)
                {
                    UnityEngine.Debug.LogError("shop.Items == null || shop.Offers == null");
                    MessageBus.ShopPurchaseResponse.Send(
                        new ShopPurchaseResponseMessageArgs(args.ProductId, false));
                    return;
                }

                // Offers are checked before items, so a product id present in both is handled as
                // an offer.
                if (shop.GetOffer(args.ProductId) != null)
                {
                    if (TechLaunchBlock())
                    {
                        MessageBus.ShopPurchaseResponse.Send(
                            new ShopPurchaseResponseMessageArgs(args.ProductId, false));
                        return;
                    }

                    sl.InitiatePurchase(args.ProductId);
                    return;
                }

                var item = shop.GetItem(args.ProductId);

                if (item == null)
                {
                    UnityEngine.Debug.LogError($"Not found shop item [{args.ProductId}]");
                    MessageBus.ShopPurchaseResponse.Send(
                        new ShopPurchaseResponseMessageArgs(args.ProductId, false));
                    return;
                }

                // TechLaunchBlock shows the shop-unavailable box and returns true, so this branch
                // answers the purchase with failure.
                if (item.Price.ShopCurrency == ShopCurrency.RM)
                {
                    if (TechLaunchBlock())
                    {
                        MessageBus.ShopPurchaseResponse.Send(
                            new ShopPurchaseResponseMessageArgs(args.ProductId, false));
                        return;
                    }

                    sl.InitiatePurchase(args.ProductId);
                    return;
                }

                // The catalog version matches the one loaded by GetCatalogItems in StartSession;
                // the currency is sent by its enum name.
                var data = new Dictionary<string, object> 
                { 
                    { "ItemId", args.ProductId },
                    { "Price", item.Price.Amount },
                    { "VirtualCurrency", item.Price.ShopCurrency.ToString() },
                    { "CatalogVersion", "Cards-0" }
                };
                PlayFabRxAPI
                   .ExecuteCloudScript<ShopPurchaseResponseData>(
                        "PurchaseShopItem", data)
                   .DoOnError(OnGameError)
                   .Subscribe(r => Send(MessageBus.ShopPurchaseResponse,
                                  new ShopPurchaseResponseMessageArgs(
                                      args.ProductId,
                                      true,
                                      r.Trophies.Select(t => (SaveLoad.TrophyState) t).ToArray())));
            };

            // Adopts the social platform user name as the display name only when the player has
            // none yet, so a name the player chose is never overwritten. The local name and the
            // game's nickname change before the server confirms.
            MessageBus.SocialPlatformAuthSuccess.Receive += () =>
            {
                if (_playerDisplayName.IsNotNullOrEmpty())
                {
                    UnityEngine.Debug.Log($"{_playerId} already have display name {_playerDisplayName}");
                    return;
                }

                var displayName = Social.Active?.localUser?.userName;
                if (displayName.IsNullOrEmpty())
                {
                    UnityEngine.Debug.Log($"Social display name is empty!");
                    return;
                }

                _playerDisplayName = displayName;
                _game.Player.Nickname = displayName;

                PlayFabClientAPI.UpdateUserTitleDisplayName(
                                    new UpdateUserTitleDisplayNameRequest {DisplayName = displayName},
                                    result =>
                                    {
                                        UnityEngine.Debug.Log($"Update {_playerId} display name to {_playerDisplayName}");
                                    },
                                    OnGameError);
            };

            // Opening the PvP hub saves the league pending values from the game into client data.
            MessageBus.PvpHubOpened.Receive += _ => { UpdateLeagueClientData(); };

            // Supplies exchange sends an empty parameter dictionary; only the server decides the
            // cost and the amount.
            MessageBus.PurchaseSupplies.Receive += () =>
                                                   {
                                                       PlayFabRxAPI.ExecuteCloudScript("PveExchangeSupplies",
                                                                                       new Dictionary<string, object>())
                                                                   .DoOnError(OnGameError)
                                                                   .Subscribe(r =>
                                                                              {
                                                                                  Log("Purchase supplies", r);
                                                                              });
                                                   };

            // The updated quest state returned by the server goes back to the game together with
            // the requested quest id.
            MessageBus.UpdateDailyQuestRequest.Receive += args =>
            {
                PlayFabRxAPI
                   .ExecuteCloudScript<QuestState>(
                        "UpdateDailyQuest", new Dictionary<string, object> {{"QuestId", args.QuestId}})
                   .DoOnError(OnGameError)
                   .Subscribe(quest =>
                              {
                                  Send(MessageBus.UpdateDailyQuestResponse,
                                      new UpdateDailyQuestResponseMessageArgs(args.QuestId, quest));
                              });
            };

            // Collects the quest reward on the server; the result is only logged, and no response
            // message is sent.
            MessageBus.ReceiveDailyQuestReward.Receive += args =>
            {
                PlayFabRxAPI.ExecuteCloudScript("CollectQuestReward", new Dictionary<string, object>
                             {
                                 {"QuestTechnicalName", args.QuestTechnicalName}
                             })
                            .DoOnError(OnGameError)
                            .Subscribe(r => { Log($"Collect {args.QuestTechnicalName} rewards", r); });
            };

            // Stores the chosen portrait on the server through the "SetPlayerAvatar" cloud script;
            // only the request arguments are logged.
            UiMessageBus.PlayerAvatarSelected.Receive += args =>
            {
                PlayFabRxAPI.ExecuteCloudScript("SetPlayerAvatar", new Dictionary<string, object>
                {
                    { "PlayerPortrait", args.Portrait }
                })
                            .DoOnError(OnGameError)
                            .Subscribe(r => { Log($"SetPlayerAvatar: {args}"); });
            };

            // Skips the request when the nickname did not change. The local name is updated before
            // the server answers, and a server error reboots through OnGameError.
            UiMessageBus.PlayerNicknameSelected.Receive += args =>
            {
                if (_playerDisplayName == args.Nickname)
                {
                    return;
                }

                _playerDisplayName = args.Nickname;
                PlayFabClientAPI.UpdateUserTitleDisplayName(
                                    new UpdateUserTitleDisplayNameRequest
                                    {
                                        DisplayName = args.Nickname
                                    },
                                    result =>
                                    {
                                        UnityEngine.Debug.Log($"Update {_playerId} display name to {args.Nickname}");
                                    },
                                    OnGameError);
            };

            // Reports the finished PvP tutorial; on success only a log line follows.
            MessageBus.PvpTutorialStageFinished.Receive += args =>
            {
                PlayFabRxAPI.ExecuteCloudScript("PvpTutorialFinished")
                            .DoOnError(OnGameError)
                            .Subscribe(_ => UnityEngine.Debug.Log("[PvpTutorialStageFinished] success"));
            };

            // The local flag is set before the server call, so later requests return early and the
            // server is marked at most once per loaded game. ValidUserMarked is sent only after
            // the call succeeds.
            MessageBus.ValidUserRequest.Receive +=
                () =>
                {
                    if (_game.ValidUser) return;
                    _game.ValidUser = true;

                    PlayFabRxAPI.ExecuteCloudScript("MarkAsValidUser")
                                .DoOnError(OnGameError)
                                .Subscribe(_ =>
                                {
                                    MessageBus.ValidUserMarked.Send();
                                    UnityEngine.Debug.Log("[MarkAsValidUser] success");
                                });
                };
        }

        /// <summary>
        /// Shows the shop-unavailable message and returns true; purchase handlers answer with
        /// failure whenever it returns true.
        /// </summary>
        private bool TechLaunchBlock()
        {
            MessageBox.ShowOk("Maintenance/ShopNotAvailable");
            return true;
        }

        /// <summary>
        /// Copies the pending league flag and pending stars from the game into client data and
        /// saves the whole record.
        /// </summary>
        private void UpdateLeagueClientData()
        {
            var isLeaguePending = _game.PlayerLeaguePending;
            var leagueStarsPending = _game.PlayerLeagueStarsPending;

            _clientData.LeaguePending = isLeaguePending;
            _clientData.LeagueStarsPending = leagueStarsPending;

            UpdateClientData(_clientData,
                             result =>
                                 UnityEngine.Debug.Log(
                                     $"Update league pending: {isLeaguePending} and stars pending: {leagueStarsPending}"));
        }

        /// <summary>
        /// Turns server opponent data into a PlayerState. An empty nickname falls back to the name
        /// built from the id, and an empty portrait falls back to a fixed portrait name. Each deck
        /// card keeps only its level and technical name.
        /// </summary>
        public static PlayerState CreatePlayerState(PvpOpponentData data)
        {
            return new PlayerState
            {
                Id = data.Id,
                Nickname = data.Nickname.IsNotNullOrEmpty() ? data.Nickname : GetFakePlayerNickname(data.Id),
                Portrait = data.Portrait.IsNullOrEmpty() ? "thorn" : data.Portrait,
                PvpPoints = data.PvpPoints,
                Deck = data.Deck.Select(c => new CardState
                {
                    Level = c.Level,
                    TechnicalName = c.TechnicalName
                }).ToList()
            };
        }

        /// <summary>
        /// Start-up failure handling. A LowVersionException only marks the active game as low
        /// version, because StartSession has already shown the update box. Any other error discards
        /// the server game.
        /// </summary>
        private void OnStartUpError(Exception exception, GameStateManager gameStateManager)
        {
            UnityEngine.Debug.LogException(exception);
            if (exception is LowVersionException)
            {
                gameStateManager.ActiveGame.IsLowVersion = true;
            }
            else
            {
                gameStateManager.DiscardServerGame();
            }
        }

        /// <summary>
        /// Logs the exception and shows the lost-connection reboot box, except for
        /// LowVersionException, which is only logged.
        /// </summary>
        private void OnGameError(Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
            if (!(exception is LowVersionException))
            {
                Reboot();
            }
        }

        /// <summary>
        /// PlayFab callback errors always lead to the lost-connection reboot box.
        /// </summary>
        private void OnGameError(PlayFabError error)
        {
            UnityEngine.Debug.LogError(error);
            Reboot();
        }

        /// <summary>
        /// Shows the reboot box with the login-reboot reason; its action reloads scenes through the
        /// scene loader.
        /// </summary>
        public void DisplayRebootMessageBox()
        {
            ApplicationUtility.DisplayRebootMessageBox(RebootReason.LoginReboot, _scenesLoader.Reboot);
        }

        /// <summary>
        /// Used when login finds the server in maintenance; the session is not started and the
        /// reboot box uses the maintenance reason.
        /// </summary>
        private void MaintenanceReboot()
        {
            ApplicationUtility.DisplayRebootMessageBox(RebootReason.MaintenanceError, _scenesLoader.Reboot);
        }

        private void Reboot()
        {
            ApplicationUtility.DisplayRebootMessageBox(RebootReason.LostServerConnection, _scenesLoader.Reboot);
        }

        #region OneSignal callbacks

        /// <summary>
        /// OneSignal state observers; they only write the changes to the Unity log.
        /// </summary>
        private void OneSignal_subscriptionObserver(OSSubscriptionStateChanges stateChanges)
        {
            UnityEngine.Debug.Log("SUBSCRIPTION stateChanges: " + stateChanges);
            UnityEngine.Debug.Log("SUBSCRIPTION stateChanges.to.userId: " + stateChanges.to.userId);
            UnityEngine.Debug.Log("SUBSCRIPTION stateChanges.to.subscribed: " + stateChanges.to.subscribed);
        }

        private void OneSignal_permissionObserver(OSPermissionStateChanges stateChanges)
        {
            UnityEngine.Debug.Log("PERMISSION stateChanges.from.status: " + stateChanges.from.status);
            UnityEngine.Debug.Log("PERMISSION stateChanges.to.status: " + stateChanges.to.status);
        }

        private void OneSignal_emailSubscriptionObserver(OSEmailSubscriptionStateChanges stateChanges)
        {
            UnityEngine.Debug.Log("EMAIL stateChanges.from.status: " + stateChanges.from.emailUserId + ", " +
                                  stateChanges.from.emailAddress);
            UnityEngine.Debug.Log("EMAIL stateChanges.to.status: " + stateChanges.to.emailUserId + ", " +
                                  stateChanges.to.emailAddress);
        }

        #endregion

        /// <summary>
        /// Runs the "CheckMaintenance" cloud script, stores the flag and the end value on the game,
        /// and passes the result on. It needs _game to be set, so it must run after login. The end
        /// value is read as milliseconds.
        /// </summary>
        private IObservable<CheckMaintenanceResult> CheckMaintenance()
        {
            return PlayFabRxAPI
                  .ExecuteCloudScript<CheckMaintenanceResult>("CheckMaintenance")
                  .SelectMany(result =>
                              {
                                  _game.IsMaintenance = result.IsMaintenance;
                                  _game.EndMaintenance =
                                      TimeSpan.FromMilliseconds(result.MaintenanceEnd);
                                  return Observable.Return(result);
                              });
        }

        
        /// <summary>
        /// Syncs cached configs with the hashes in title data, then reloads all config data. The
        /// reload is chained onto the outer sequence, so it also runs when the hash key is missing
        /// or nothing changed, and then works from the configs already cached in PlayerPrefs.
        /// </summary>
        private IObservable<UniRx.Unit> UpdateConfigs()
        {
            return PlayFabRxAPI.GetTitleData(new GetTitleDataRequest { Keys = new List<string>{ "configHashes" }})
                               .SelectMany(r => 
                                {
                                    // A missing response, missing data, or missing key all lead to
                                    // an empty value, which logs an error and skips the sync.
                                    var configHashesSerialized = r?.Data?.GetValueOrDefault("configHashes");
                                    if (configHashesSerialized.IsNullOrEmpty())
                                    {
                                        UnityEngine.Debug.LogError("[UpdateConfigs] configHashes key is empty or not present!");
                                        return Observable.ReturnUnit();
                                    }

                                    var newHashes = JsonUtility.FromJson<DictionaryStringString>(configHashesSerialized);
                                    // With no stored hashes, the old map is empty, so every server
                                    // key counts as new and all configs are downloaded.
                                    configHashesSerialized = PlayerPrefs.GetString(ConfigHashesPlayerPrefsKey);
                                    var oldHashes = configHashesSerialized.IsNullOrEmpty()
                                                       ? new DictionaryStringString()
                                                       : JsonUtility.FromJson<DictionaryStringString>(configHashesSerialized);

                                    // delete legacy properties
                                    foreach (var k in oldHashes.Keys.Except(newHashes.Keys).ToArray())
                                    {
                                        UnityEngine.Debug.Log($"[UpdateConfigs] remove legacy key: {k}");
                                        PlayerPrefs.DeleteKey(k);
                                    }

                                    // Keys in the old map but not in the new one were deleted from
                                    // PlayerPrefs above. Here each new key, or key whose hash
                                    // changed, is queued. Example: old {a:1, b:2, c:3} and new
                                    // {a:1, b:5, d:7} delete c and download b and d.
                                    var update = new List<string>();

                                    foreach (var newHash in newHashes)
                                    {
                                        if (!oldHashes.ContainsKey(newHash.Key) || oldHashes[newHash.Key] != newHash.Value)
                                        {
                                            UnityEngine.Debug.Log($"[UpdateConfigs] download config: {newHash.Key}");
                                            update.Add(newHash.Key);
                                        }
                                    }

                                    // Config data is marked dirty before the early return, so the
                                    // reload at the end re-reads config data even when nothing was
                                    // downloaded.
                                    ConfigDataProvider.SetDataIsDirty();

                                    if (update.Count == 0)
                                    {
                                        UnityEngine.Debug.Log("[UpdateConfigs] all configs up to date");
                                        return Observable.ReturnUnit();
                                    }

                                    // Each downloaded value is Base64 gzip text, stored
                                    // decompressed under its own key. The new hash map is saved
                                    // only after all values are cached, so a failed download
                                    // leaves the old hashes and the next sync fetches those
                                    // configs again.
                                    return Observable.WhenAll
                                                     (
                                                         PlayFabRxAPI.GetTitleData(
                                                                          new GetTitleDataRequest {Keys = update})
                                                                     .SelectMany(rr =>
                                                                                 {
                                                                                     foreach (var kv in rr.Data)
                                                                                     {
                                                                                         UnityEngine.Debug.Log(
                                                                                             $"[UpdateConfigs] cache config: {kv.Key}");
                                                                                         PlayerPrefs.SetString(
                                                                                             kv.Key,
                                                                                             Decompress(kv.Value));
                                                                                     }

                                                                                     UnityEngine.Debug
                                                                                        .Log(
                                                                                             "[UpdateConfigs] update config hashes");
                                                                                     PlayerPrefs.SetString(
                                                                                         ConfigHashesPlayerPrefsKey,
                                                                                         JsonUtility.ToJson(
                                                                                             newHashes));

                                                                                     return Observable.ReturnUnit();
                                                                                 })
                                                     );
                                })
                               .SelectMany(ConfigDataProvider.LoadAllConfigDataCoroutine(true).ToObservable(false));
        }

        /// <summary>
        /// Runs the session start steps in order: the server version check, the config sync, then
        /// server time, player data and catalog in parallel, and finally push setup. Player
        /// processing reads config data such as the general config and leagues, which is why it
        /// waits for UpdateConfigs.
        /// </summary>
        private IObservable<UniRx.Unit> StartSession(GameStateManager gameStateManager)
        {
            UnityEngine.Debug.Log($"StartSession: {_playerId}");

            // The server returns true when the sent client version is accepted.
            return PlayFabRxAPI.ExecuteCloudScript<bool>("StartSession", new Dictionary<string, object>{{"Version", "0.9"}})
                               .SelectMany(clientVersionOk =>
                                           {
                                               if (clientVersionOk)
                                               {
                                                   return Observable.Return(true);
                                               }

                                               // For a rejected version, a single-button box opens
                                               // the store page for this application id. The thrown
                                               // LowVersionException ends the session, and
                                               // OnStartUpError then marks the game as low version.
                                               MessageBox
                                                  .ShowCommon(Buttons.SingleAccept,
                                                              _ =>
                                                              {
                                                                  Application.OpenURL(
                                                                      $"market://details?id={Application.identifier}");
                                                              },
                                                              sortingLayer: Terminus.UI.ModalWindows.SortingLayer.Options,
                                                              titleLangKey: "CommonUI/OK")
                                                  .SetDescriptionTerm("CommonUI/VersionIsLow");

                                               return Observable.Throw<bool>(new LowVersionException());
                                           })
                               .SelectMany(_ => UpdateConfigs())
                               .SelectMany(_ => Observable.WhenAll
                                                          (
                                                              PlayFabRxAPI
                                                                 .ExecuteCloudScript<long>(
                                                                      "GetServerTime")
                                                                 .SelectMany(time =>
                                                                             {
                                                                                 // Server time is set on the time provider, which the
                                                                                 // player data processing reads through
                                                                                 // TimeProvider.Now; both requests run in parallel,
                                                                                 // so the processing does not wait for the new server
                                                                                 // time.
                                                                                 TimeProvider
                                                                                    .SetServerTime(time);
                                                                                 return
                                                                                     Observable
                                                                                        .ReturnUnit();
                                                                             }),
                                                              PlayFabRxAPI
                                                                 .GetPlayerAllInfo(_playerId)
                                                                 .SelectMany(p =>
                                                                             {
                                                                                 // An exception while applying player data fails the
                                                                                 // session like any other start-up error, so no
                                                                                 // partially filled game is kept.
                                                                                 try
                                                                                 {
                                                                                     ProcessPlayerDataAsync(p, gameStateManager);
                                                                                     InitIAP();
                                                                                 }
                                                                                 catch(Exception e)
                                                                                 {
                                                                                     return Observable.Throw<UniRx.Unit>(e);
                                                                                 }

                                                                                 return Observable
                                                                                        .ReturnUnit();
                                                                             }),
                                                              PlayFabRxAPI
                                                                 .GetCatalogItems("Cards-0")
                                                                 .SelectMany(r =>
                                                                             {
                                                                                 // The catalog is kept in _catalogItems.
                                                                                 _catalogItems = r.Catalog;

                                                                                 return Observable
                                                                                    .ReturnUnit();
                                                                             })
                                                          ))
                               .SelectMany(_ =>
                                           {
                                               // Push setup runs only when the tutorial has reached
                                               // the required stage; its failures are logged and do
                                               // not fail the session.
                                               try
                                               {
                                                   if (TutorialUtils.IsReadyToInitializePushNotifications(_game))
                                                   {
                                                       InitPushNotifications();
                                                   }
                                               }
                                               catch (Exception e)
                                               {
                                                   UnityEngine.Debug.Log(e);
                                               }

                                               return Observable.ReturnUnit();
                                           });
        }

        /// <summary>
        /// Fills the game from combined player info, throwing InvalidDataException when the
        /// writable record, the read-only record or the missions data is missing; StartSession
        /// turns that into a session failure. The steps are synchronous despite the name. Building
        /// events must be created after NextEventStart is set, and InitIAP must run after the shop
        /// is assigned.
        /// </summary>
        private void ProcessPlayerDataAsync(GetPlayerCombinedInfoResult result, GameStateManager gameStateManager)
        {
            UnityEngine.Debug.Log($"ProcessPlayerData: {_playerId}");

            var payload = result.InfoResultPayload;

            // Writable client data, read-only server data and card experience all come from the
            // player's user data dictionaries through extension readers.
            var readWriteData = payload.UserData.GetClientData();
            var readOnlyData = payload.UserReadOnlyData.GetServerData();
            var cardsExperience = payload.UserReadOnlyData.GetCardsExperienceServerData();

            _offerTimeRemains = null;

            if (payload.UserReadOnlyData.ContainsKey("OfferRemainsTime"))
            {
                if (long.TryParse(payload.UserReadOnlyData["OfferRemainsTime"].Value, out var remainTimeMs))
                {
                    _offerTimeRemains = TimeSpan.FromMilliseconds(remainTimeMs);
                }
            }

            // Missing writable or read-only data ends processing before any game field is written.
            if (readWriteData == null || readOnlyData == null)
                throw new InvalidDataException(
                    $"[ProcessPlayerDataAsync] PlayerData on server is empty. serverData: {readWriteData == null}, readOnlyData: {readOnlyData == null}");

            var generalConfig = ConfigDataProvider.General;

            _clientData = readWriteData;

            _playerDisplayName = payload.PlayerProfile?.DisplayName;

            // An empty display name is normalized to null, so the null fallback when the nickname
            // is set below uses the generated name.
            if (_playerDisplayName.IsNullOrEmpty())
            {
                _playerDisplayName = null;
            }

            var missionsData = payload.UserReadOnlyData.GetPlayerMissionsData();
            if (missionsData == null)
                throw new InvalidDataException(
                    $"[ProcessPlayerDataAsync] ReadOnlyData Missions on server is empty. serverData: {readWriteData == null}, readOnlyData: {readOnlyData == null}");

            // Player inventory is kept as returned; cards and chests are derived from it below.
            _playerInventory = payload.UserInventory;

            _game.Gold = payload.UserVirtualCurrency.GetGold();
            _game.Strix = payload.UserVirtualCurrency.GetStrix();
            _game.Fame = payload.UserVirtualCurrency.GetFame();
            _game.Flasks = payload.UserVirtualCurrency.GetFlasks();
            _game.ChestTokens = payload.UserVirtualCurrency.GetChestTokens();
            _game.GoldCollected = readOnlyData.GoldCollected;
            _game.OpenedDailyChestsCount = readOnlyData.DailyChestsOpened;
            _game.Supplies = payload.UserVirtualCurrency.GetSupplies();

            _game.DailyQuestsRefreshTokens = payload.UserVirtualCurrency.GetQuestResetTokens();
            // The next refresh time comes from the recharge times of that currency.
            _game.NextDailyQuestRefreshTokenReady = payload.UserVirtualCurrencyRechargeTimes.GetQuestResetTokensRecharge();

            // Estimated time when supplies are full again; the recharge data is read by
            // GetSuppliesRechargeTime below.
            _game.SuppliesFullRestore = GetSuppliesRechargeTime(payload);
            _game.Tutorial = readWriteData.Tutorial;
            _game.IsCardsCollectionTutorialShown = readWriteData.IsCardsCollectionTutorialShown;
            _game.IsCardsUpgradeTutorialShown = readWriteData.IsCardsUpgradeTutorialShown;
            _game.Final = readWriteData.Final;
            _game.Comics = readWriteData.Comics;
            _game.TokensChestTechnicalName = readOnlyData.TokensChestTechnicalName;

            _game.Player.Id = result.PlayFabId;
            _game.Player.Nickname = _playerDisplayName ?? GetFakePlayerNickname(_playerId);
            _game.Player.Portrait = readOnlyData.PlayerPortrait;
            _game.Player.Experience = readOnlyData.PlayerExperience;
            _game.Player.Level = readOnlyData.PlayerLevel;
            _game.Player.PvpPoints = payload.PlayerStatistics.GetStatistic("PvP_Points");
            // server uses League 0 as None league
            _game.PlayerLeague = readOnlyData.League == 0 ? ConfigDataProvider.GetLeague(1).Id : ConfigDataProvider.GetLeague(readOnlyData.League)?.Id;
            _game.PlayerLeaguePending = readWriteData.LeaguePending;
            _game.PlayerLeagueStars = payload.UserVirtualCurrency.GetLeagueStars();
            _game.PlayerLeagueStarsPending = readWriteData.LeagueStarsPending;

            // from server data
            _game.UnitsDeck = readOnlyData.UnitsDeck.ToList();
            _game.CardsDeck = readOnlyData.CardsDeck.ToList();
            // Cards are inventory items of the card class minus those whose instance ids the
            // server lists as duplicates. Each card's state combines card experience with the
            // known-cards list, so cards not in that list can be shown as new.
            _game.Cards = payload.UserInventory
                                 .Where(i => i.ItemClass == ItemClass.Card)
                                 .Where(i => !readOnlyData.Duplicates.Contains(i.ItemInstanceId))
                                 .Select(i => (i, cardsExperience))
                                 .Select(t => t.i.GetCardState(t.cardsExperience, readWriteData.KnownCards))
                                 .ToList();
            // Chests are the inventory items of the chest class.
            _game.Chests = payload.UserInventory.Where(i => i.ItemClass == ItemClass.Chest)
                                  .Select(i => i.GetChestState())
                                  .ToList();
            _game.Exp = payload.UserVirtualCurrency.GetExpCards();
            _game.Missions = missionsData.Missions.ToList();
            // Opponents already stored on the server are mapped the same way as fresh search
            // results.
            _game.Opponents = readOnlyData.Opponents.Select(CreatePlayerState).ToArray();
            _game.CurrentMineLevel = readOnlyData.CurrentMineLevel;
            _game.CurrentMineRateLevel = readOnlyData.CurrentMineRateLevel;
            _game.Quests = readOnlyData.Quests;
            _game.PvpTutorialShown = readOnlyData.PvpTutorialShown;
            _game.LoginRewardReceived = readOnlyData.LoginRewardReceived;
            _game.ValidUser = readOnlyData.ValidUser;
            
            // A mine rate level of 0 from the server is raised to 1, so the mine rate always
            // starts at level 1 or higher.
            if (_game.CurrentMineRateLevel == 0)
            {
                _game.CurrentMineRateLevel = 1;
            }

            // Each mission entry copies its normal, medium and hard chest values onto the local
            // mission state for that mission id.
            foreach (var missionChest in missionsData.MissionChests)
            {
                var missionChestState = _game.GetMissionState(missionChest.m);
                missionChestState.NormalChest = missionChest.nc;
                missionChestState.MediumChest = missionChest.mc;
                missionChestState.HardChest = missionChest.hc;
            }

            // When the restore time is at or before tick zero, an estimate is used instead: the
            // missing supplies divided by the per-minute rate. Example: max 20, current 8, rate 2
            // gives a clamp of 12 and 12 / 2 = 6 minutes from now.
            if (_game.SuppliesFullRestore <= new DateTime(0, DateTimeKind.Utc))
            {
                UnityEngine.Debug.LogWarning("Assuming supplies restore date");
                _game.SuppliesFullRestore = TimeProvider.Now +
                                            TimeSpan.FromMinutes(
                                                Mathf.Clamp(
                                                              generalConfig.MaxSupplies - _game.Supplies, 0,
                                                              generalConfig.MaxSupplies) /
                                                generalConfig.SuppliesPerMinute);
            }

            // A mine reset string that is present but fails to parse creates no mine job. A
            // missing string is logged and starts the job now.
            if (readOnlyData.LastMineReset.IsNotNullOrEmpty())
            {
                // This parse uses the current culture, unlike ParseTime, and ToUniversalTime then
                // treats a result with no zone as local time.
                if (DateTime.TryParse(readOnlyData.LastMineReset, out var lastMineReset))
                {
                    lastMineReset = lastMineReset.ToUniversalTime();

                    _game.CreateBuildingJob(Building.Mine, lastMineReset, null);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("No mine reset time!");
                _game.CreateBuildingJob(Building.Mine, TimeProvider.Now, null);
            }

            // Each scheduled time is parsed only when present; an unparsable value is logged and
            // leaves the game's current value unchanged.
            if (readOnlyData.NextEventsReset.IsNotNullOrEmpty())
            {
                var nextEventStart = ParseTime(readOnlyData.NextEventsReset);
                if (nextEventStart != null)
                {
                    _game.NextEventStart = nextEventStart.Value;
                }
                else
                {
                    UnityEngine.Debug.LogError($"Can't parse {readOnlyData.NextEventsReset} to NextEventStart date");
                }
            }

            if (readOnlyData.NextDailyChest.IsNotNullOrEmpty())
            {
                var nextDailyChestTime = ParseTime(readOnlyData.NextDailyChest);
                if (nextDailyChestTime != null)
                {
                    _game.DailyChestReady = nextDailyChestTime.Value;
                }
                else
                {
                    UnityEngine.Debug.LogError($"Can't parse {readOnlyData.NextDailyChest} to DailyChestReady date");
                }
            }

            if (readOnlyData.NextDailyQuest.IsNotNullOrEmpty())
            {
                var nextDailyQuestTime = ParseTime(readOnlyData.NextDailyQuest);
                if (nextDailyQuestTime != null)
                {
                    // The daily quest ready time is pushed later by the configured update delay.
                    _game.DailyQuestReady = nextDailyQuestTime.Value + ConfigDataProvider.General.DailyQuestRechargeUpdateDelayTime;
                }
                else
                {
                    UnityEngine.Debug.LogError($"Can't parse {readOnlyData.NextDailyQuest} to DailyQuestReady date");
                }
            }

            // Each building event reads _game.NextEventStart, so it must follow the parse of the
            // event reset time above.
            CreateBuildingEvent(Building.Tavern, readOnlyData.Tavern);
            CreateBuildingEvent(Building.Market, readOnlyData.Market);
            CreateBuildingEvent(Building.Alchemist, readOnlyData.Alchemist);

            // The shop is read from read-only user data; InitIAP right after needs it for the
            // store listener.
            _game.Shop = payload.UserReadOnlyData.GetShopData();

            InitIAP();

            // Tutorial state is updated only after all other game fields are set.
            TutorialUtils.UpdateTutorial(_game);
        }

        #region Time helpers

        /// <summary>
        /// Parses with the invariant culture and adjusts to UTC; it returns null on failure instead
        /// of throwing.
        /// </summary>
        private static DateTime? ParseTime(string time)
        {
            if (DateTime.TryParse(
                time, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal, out var result))
            {
                return result;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Builds a nickname from the last four characters of the id. Example: an id ending in
        /// "1234" gives "Player1234". The id must be at least four characters long, or Substring
        /// throws.
        /// </summary>
        private static string GetFakePlayerNickname(string playerId)
        {
            return $"Player{playerId.Substring(playerId.Length - 4)}";
        }

        /// <summary>
        /// Creates the event on the game and fills its opened state and rewards from the server
        /// state. The next update comes from the game's shared event start time.
        /// </summary>
        private void CreateBuildingEvent(Building building, EventState eventState)
        {
            var buildingEvent = _game.CreateBuildingEvent(building);

            buildingEvent.Opened = eventState.TakenRewards;
            buildingEvent.Rewards = eventState.Rewards.Select(t => (SaveLoad.TrophyState) t).ToArray();
            buildingEvent.NextUpdate = _game.NextEventStart;
        }

        /// <summary>
        /// Serializes the whole client data object into the single "PlayerData" key with public
        /// permission. A failed write shows the lost-connection reboot box.
        /// </summary>
        private void UpdateClientData(ClientData clientData, Action<UpdateUserDataResult> onFinished)
        {
            var playerData = JsonUtility.ToJson(clientData);

            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string> {{"PlayerData", playerData}},
                Permission = UserDataPermission.Public
            };

            PlayFabClientAPI.UpdateUserData(request, onFinished, OnGameError);
        }

        /// <summary>
        /// Logs the message, then, when a cloud script result is given, writes its Debug and Info
        /// lines as normal logs and every other level as errors with their data. A script error is
        /// logged with its message and stack trace.
        /// </summary>
        private void Log(string message, ExecuteCloudScriptResult r = null)
        {
            UnityEngine.Debug.Log(message);

            if (r == null)
            {
                return;
            }

            if (r.Logs != null)
            {
                foreach (var logStatement in r.Logs)
                {
                    if (logStatement.Level == "Debug" || logStatement.Level == "Info")
                    {
                        UnityEngine.Debug.Log($"[PlayFab] {logStatement.Message}");
                    }
                    else
                    {
                        UnityEngine.Debug.LogError($"[PlayFab] {logStatement.Message} {logStatement.Data}");
                    }
                }
            }

            if (r.Error != null)
            {
                UnityEngine.Debug.LogError($"{r.Error.Error}\n\r{r.Error.Message}\n\r{r.Error.StackTrace}");
            }
        }

        /// <summary>
        /// Returns when supplies will be full again. A full or overfull pool returns a time one
        /// minute in the past. Otherwise the first unit arrives after the server's seconds to
        /// recharge and the rest at the configured rate. Example: max 20, supplies 17, rate 1 and
        /// 40 seconds to recharge give now plus 40 seconds plus 2 minutes.
        /// </summary>
        private DateTime GetSuppliesRechargeTime(GetPlayerCombinedInfoResultPayload payload)
        {
            var generalConfig = ConfigDataProvider.General;
            var supplies = payload.UserVirtualCurrency.GetSupplies();
            if (supplies >= generalConfig.MaxSupplies)
            {
                return TimeProvider.Now - TimeSpan.FromMinutes(1);
            }

            var capacity = generalConfig.MaxSupplies - supplies;

            // The dictionary indexer requires the "SP" recharge entry; if it is missing, the
            // lookup throws and player processing fails.
            var rt = payload.UserVirtualCurrencyRechargeTimes["SP"];

            return TimeProvider.Now + TimeSpan.FromSeconds(rt.SecondsToRecharge) +
                   TimeSpan.FromMinutes((capacity - 1) / generalConfig.SuppliesPerMinute);
        }

        /// <summary>
        /// Sends a message and turns any exception thrown by its listeners into a game error, so
        /// the reboot box is shown instead of the exception escaping into the calling callback.
        /// </summary>
        private void Send(IOutputMessage message)
        {
            try
            {
                message.Send();
            }
            catch (Exception e)
            {
                OnGameError(e);
            }
        }

        /// <summary>
        /// Typed form of the guarded send, used by handlers that pass response arguments back to
        /// the game.
        /// </summary>
        private void Send<T>(IOutputMessage<T> message, T messageArgs)
        {
            try
            {
                message.Send(messageArgs);
            }
            catch (Exception e)
            {
                OnGameError(e);
            }
        }

        /// <summary>
        /// Reverses the storage format of downloaded configs: Base64 text is decoded to bytes,
        /// gunzipped, and read to the end as text. Input that is not valid Base64 or gzip throws,
        /// which fails the config sync.
        /// </summary>
        private string Decompress(string compressed)
        {
            using var inputStream = new MemoryStream(Convert.FromBase64String(compressed));
            using var gzipStream  = new GZipStream(inputStream, CompressionMode.Decompress);
            using var output      = new StreamReader(gzipStream);
            return output.ReadToEnd();
        }
    }
}
