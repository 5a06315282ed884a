/*
 * Payload answering a daily quest update: the quest id that was asked for and the resulting quest
 * state.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class UpdateDailyQuestResponseMessageArgs : MessageArgs
    {
        public UpdateDailyQuestResponseMessageArgs(string questId, QuestState quest)
        {
            QuestId = questId;
            Quest = quest;
        }

        public string QuestId { get; }

        public QuestState Quest { get; }
    }
}
