/*
 * Payload carrying one tutorial stage id as an integer.
 */
namespace Terminus.Game.Messages
{
    public sealed class TutorialStageMessageArgs : MessageArgs
    {
        public TutorialStageMessageArgs(int stageId)
        {
            StageId = stageId;
        }

        public int StageId { get; }
    }
}
