/*
 * Payload asking to start a PvP battle against one opponent, set once in the constructor.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class PvpBattleStartRequestMessageArgs : MessageArgs
    {
        public PvpBattleStartRequestMessageArgs(PlayerState opponent)
        {
            Opponent = opponent;
        }

        public PlayerState Opponent { get; }
    }
}
