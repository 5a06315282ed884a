/*
 * Immutable message payload carrying the current mine level as an integer; it prints as ().
 */
namespace Terminus.Game.Messages
{
    public sealed class MineUpgradedMessageArgs : MessageArgs
    {
        public MineUpgradedMessageArgs(int currentMineLevel)
        {
            CurrentMineLevel = currentMineLevel;
        }

        public int CurrentMineLevel { get; }
    }
}
