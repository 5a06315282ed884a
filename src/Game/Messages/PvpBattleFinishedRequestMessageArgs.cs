/*
 * Immutable payload reporting a finished PvP battle: whether it was won, and the opponent's player
 * state as passed in.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class PvpBattleFinishedRequestMessageArgs : MessageArgs
    {
        public PvpBattleFinishedRequestMessageArgs(bool isVictory, PlayerState opponent)
        {
            IsVictory = isVictory;
            Opponent = opponent;
        }

        public bool IsVictory { get; }

        public PlayerState Opponent { get; }
    }
}
