/*
 * Payload of an opponent search result: the opponents found and a flag saying whether the search
 * was paid.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class SearchPvpOpponentsResponseEventArgs : MessageArgs
    {
        public SearchPvpOpponentsResponseEventArgs(PlayerState[] opponents, bool isPaid)
        {
            Opponents = opponents;
            IsPaid = isPaid;
        }

        public PlayerState[] Opponents { get; }

        public bool IsPaid { get; }
    }
}
