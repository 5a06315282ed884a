/*
 * Immutable message payload carrying the current mine rate level as an integer; it prints as ().
 */
namespace Terminus.Game.Messages
{
    public sealed class MineRateUpgradedMessageArgs : MessageArgs
    {
        public MineRateUpgradedMessageArgs(int currentMineRateLevel)
        {
            CurrentMineRateLevel = currentMineRateLevel;
        }

        public int CurrentMineRateLevel { get; }
    }
}
