/*
 * Holds shared static channels for screens to talk through. Each readonly field is one channel,
 * and its type argument is the payload a sender passes and a subscriber receives. Channels without
 * a type argument, such as LanguageChanged, carry no data; SettingsManager sends that one after a
 * later language switch.
 */
using System;
using Terminus.Core.Effects;
using Terminus.Core.Helper;
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    /// <summary>
    /// Messages the screens send and receive.
    /// </summary>
    public static class UiMessageBus
    {
        public static readonly Message<PlayerAvatarSelectedMessageArgs> PlayerAvatarSelected = new Message<PlayerAvatarSelectedMessageArgs>();
        public static readonly Message<PlayerNicknameSelectedMessageArgs> PlayerNicknameSelected = new Message<PlayerNicknameSelectedMessageArgs>();
        public static readonly Message LoginProfile = new Message();
        public static readonly Message LanguageChanged = new Message();
        /// <summary>
        /// The payload is an Action&lt;bool&gt; callback handed along with the request.
        /// </summary>
        public static readonly Message<Action<bool>> ChestsFullNotificationRequest = new Message<Action<bool>>();
        public static readonly Message<QuestState> QuestComplete = new Message<QuestState>();
        public static readonly Message<QuestState> QuestUpdated = new Message<QuestState>();
        public static readonly Message<ChestState> OpenChestFinished = new Message<ChestState>();
        public static readonly Message QuestsNotifyShownChanged = new Message();
        public static readonly Message Settings = new Message();
        /// <summary>
        /// Each send carries two values: a ModificationParam and an int.
        /// </summary>
        public static readonly Message<ModificationParam, int> UnitStatChange = new Message<ModificationParam, int>();
    }
}
