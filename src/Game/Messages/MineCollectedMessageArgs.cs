/*
 * Immutable message payload carrying the amount of gold collected as an integer; it prints as ().
 */
namespace Terminus.Game.Messages
{
    public sealed class MineCollectedMessageArgs : MessageArgs
    {
        public MineCollectedMessageArgs(int collectedGold)
        {
            CollectedGold = collectedGold;
        }

        public int CollectedGold { get; }
    }
}
