/*
 * Payload naming, by technical name, the daily quest whose reward is to be received.
 */
namespace Terminus.Game.Messages
{
    public sealed class ReceiveDailyQuestRewardMessageArgs : MessageArgs
    {
        public ReceiveDailyQuestRewardMessageArgs(string questTechnicalName)
        {
            QuestTechnicalName = questTechnicalName;
        }

        public string QuestTechnicalName { get; }
    }
}
