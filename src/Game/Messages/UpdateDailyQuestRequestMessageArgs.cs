/*
 * Payload asking to update one daily quest, given by its quest id.
 */
namespace Terminus.Game.Messages
{
    public sealed class UpdateDailyQuestRequestMessageArgs : MessageArgs
    {
        public UpdateDailyQuestRequestMessageArgs(string questId)
        {
            QuestId = questId;
        }

        public string QuestId { get; }
    }
}
