/*
 * Holds every game-wide message channel as a static readonly field, grouped by feature: login,
 * mines, PvE battles, tutorial and comics, cards, events, chests, PvP, shop, daily quests and
 * platform auth. Most backend exchanges come as a Request channel paired with a Response channel,
 * each typed by the args it carries, while plain Message fields carry no payload. Because the
 * fields are static, subscriptions to them last for the whole process, which is why GameStart
 * registers its PlayFab handlers only once.
 */
using Terminus.Core.Helper;

namespace Terminus.Game.Messages
{
    /// <summary>
    /// The game's messages: requests the game sends to the backend logic and the responses it answers with.
    /// </summary>
    public static class MessageBus
    {
        /// <summary>
        /// Carries a bare string rather than a MessageArgs subclass.
        /// </summary>
        public static readonly Message<string> NewPlayerCreated = new Message<string>();
        /// <summary>
        /// GameStart sends this after the server load, only when there is an active game that is
        /// neither under maintenance nor on a low version.
        /// </summary>
        public static readonly Message<GameLoadedMessageArgs> GameLoaded = new Message<GameLoadedMessageArgs>();
        /// <summary>
        /// The login channels and the last three fields in this class are plain Message channels
        /// with no payload.
        /// </summary>
        public static readonly Message LoginSuccessfulRequest = new Message();
        public static readonly Message LoginSuccessfulResponse = new Message();

        public static readonly Message<MineUpgradedMessageArgs> MineUpgraded = new Message<MineUpgradedMessageArgs>();
        public static readonly Message<MineRateUpgradedMessageArgs> MineRateUpgraded = new Message<MineRateUpgradedMessageArgs>();
        public static readonly Message<MineCollectedMessageArgs> MineCollected = new Message<MineCollectedMessageArgs>();

        public static readonly Message<PveBattleStartRequestMessageArgs> PveBattleStartRequest = new Message<PveBattleStartRequestMessageArgs>();
        /// <summary>
        /// The start response carries only the base MessageArgs, so a handler learns nothing beyond
        /// the fact that it arrived.
        /// </summary>
        public static readonly Message<MessageArgs> PveBattleStartResponse = new Message<MessageArgs>();
        public static readonly Message<PveBattleFinishedRequestMessageArgs> PveBattleFinishedRequest = new Message<PveBattleFinishedRequestMessageArgs>();
        /// <summary>
        /// Its args give the mission, the difficulty, a chest state and the next chest's name.
        /// </summary>
        public static readonly Message<PveBattleFinishedResponseMessageArgs> PveBattleFinishedResponse = new Message<PveBattleFinishedResponseMessageArgs>();
        public static readonly Message<MissionEventArgs> PveMissionUnlockShown = new Message<MissionEventArgs>();
        public static readonly Message<MissionDifficultyUnlockShownEventArgs> PveMissionDifficultyUnlockShown = new Message<MissionDifficultyUnlockShownEventArgs>();
        public static readonly Message<MessageArgs> MissionsMapShown = new Message<MessageArgs>();

        public static readonly Message<TutorialStageMessageArgs> TutorialStageFinished = new Message<TutorialStageMessageArgs>();
        /// <summary>
        /// Reuses the stage args type, so one handler signature fits both tutorial channels.
        /// </summary>
        public static readonly Message<TutorialStageMessageArgs> TutorialFinished = new Message<TutorialStageMessageArgs>();
        public static readonly Message<MessageArgs> PvpTutorialStageFinished = new Message<MessageArgs>();
        public static readonly Message<ComicsShownMessageArgs> ComicsShown = new Message<ComicsShownMessageArgs>();

        public static readonly Message<CardAssignedToSlotMessageArgs> CardAssignedToSlot = new Message<CardAssignedToSlotMessageArgs>();
        /// <summary>
        /// Has the same args type as CardAssignedToSlot, but the two remain separate channels.
        /// </summary>
        public static readonly Message<CardAssignedToSlotMessageArgs> UnitAssignedToSlot = new Message<CardAssignedToSlotMessageArgs>();
        public static readonly Message<NewCardsInfoShownMessageArgs> CardsInfoShown = new Message<NewCardsInfoShownMessageArgs>();
        public static readonly Message<CardUpgradeMessageArgs> CardUpgrade = new Message<CardUpgradeMessageArgs>();

        public static readonly Message<MessageArgs> MenhirCardsRequested = new Message<MessageArgs>();
        public static readonly Message<MenhirCardsGrantedMessageArgs> MenhirCardsGranted = new Message<MenhirCardsGrantedMessageArgs>();
        /// <summary>
        /// The request and its response share EventRewardPurchaseEventArgs.
        /// </summary>
        public static readonly Message<EventRewardPurchaseEventArgs> EventCardPurchaseRequest = new Message<EventRewardPurchaseEventArgs>();
        public static readonly Message<EventRewardPurchaseEventArgs> EventRewardPurchaseResponse = new Message<EventRewardPurchaseEventArgs>();
        /// <summary>
        /// Both directions of the building events restart carry only base MessageArgs.
        /// </summary>
        public static readonly Message<MessageArgs> BuildingEventsRestartRequest = new Message<MessageArgs>();
        public static readonly Message<MessageArgs> BuildingEventsRestartResponse = new Message<MessageArgs>();

        public static readonly Message<OpenChestRequestMessageArgs> OpenChestRequest = new Message<OpenChestRequestMessageArgs>();
        public static readonly Message<OpenChestResponseMessageArgs> OpenChestResponse = new Message<OpenChestResponseMessageArgs>();
        public static readonly Message<MessageArgs> OpenDailyChestRequest = new Message<MessageArgs>();
        /// <summary>
        /// The daily chest request carries no data of its own, yet its response reuses the regular
        /// chest's response args.
        /// </summary>
        public static readonly Message<OpenChestResponseMessageArgs> OpenDailyChestResponse = new Message<OpenChestResponseMessageArgs>();
        public static readonly Message<MessageArgs> OpenTokensChestRequest = new Message<MessageArgs>();
        /// <summary>
        /// The tokens chest response args add the technical name of the next chest.
        /// </summary>
        public static readonly Message<OpenTokensChestResponseMessageArgs> OpenTokensChestResponse = new Message<OpenTokensChestResponseMessageArgs>();

        /// <summary>
        /// The opponent search request needs no data; the results come back in the response args.
        /// </summary>
        public static readonly Message<MessageArgs> SearchPvpOpponentsRequest = new Message<MessageArgs>();
        public static readonly Message<SearchPvpOpponentsResponseEventArgs> SearchPvpOpponentsResponse = new Message<SearchPvpOpponentsResponseEventArgs>();
        public static readonly Message<PvpBattleStartRequestMessageArgs> PvpBattleStartRequest = new Message<PvpBattleStartRequestMessageArgs>();
        public static readonly Message<PvpBattleStartResponseMessageArgs> PvpBattleStartResponse = new Message<PvpBattleStartResponseMessageArgs>();
        public static readonly Message<PvpBattleFinishedRequestMessageArgs> PvpBattleFinishedRequest = new Message<PvpBattleFinishedRequestMessageArgs>();
        public static readonly Message<PvpBattleFinishedResponseMessageArgs> PvpBattleFinishedResponse = new Message<PvpBattleFinishedResponseMessageArgs>();
        public static readonly Message<MessageArgs> PvpHubOpened = new Message<MessageArgs>();

        public static readonly Message<ShopPurchaseRequestMessageArgs> ShopPurchaseRequest = new Message<ShopPurchaseRequestMessageArgs>();
        public static readonly Message<ShopPurchaseResponseMessageArgs> ShopPurchaseResponse = new Message<ShopPurchaseResponseMessageArgs>();
        /// <summary>
        /// A plain Message, with no matching response channel in this class.
        /// </summary>
        public static readonly Message PurchaseSupplies = new Message();

        public static readonly Message<UpdateDailyQuestRequestMessageArgs> UpdateDailyQuestRequest = new Message<UpdateDailyQuestRequestMessageArgs>();
        public static readonly Message<UpdateDailyQuestResponseMessageArgs> UpdateDailyQuestResponse = new Message<UpdateDailyQuestResponseMessageArgs>();
        /// <summary>
        /// The daily quest reward has a single channel rather than a request and response pair.
        /// </summary>
        public static readonly Message<ReceiveDailyQuestRewardMessageArgs> ReceiveDailyQuestReward = new Message<ReceiveDailyQuestRewardMessageArgs>();

        public static readonly Message SocialPlatformAuthSuccess = new Message();
        public static readonly Message ValidUserRequest = new Message();
        public static readonly Message ValidUserMarked = new Message();
    }
}
