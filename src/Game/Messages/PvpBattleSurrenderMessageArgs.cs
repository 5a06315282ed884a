/*
 * Immutable message payload carrying only the opponent's id as a string; it prints through the
 * base as ().
 */
using Terminus.Core.Configs;

namespace Terminus.Game.Messages
{
    public sealed class PvpBattleSurrenderMessageArgs : MessageArgs
    {
        public PvpBattleSurrenderMessageArgs(string opponentId)
        {
            OpponentId = opponentId;
        }

        public string OpponentId { get; }
    }
}
