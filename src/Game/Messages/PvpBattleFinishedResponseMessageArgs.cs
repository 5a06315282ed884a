/*
 * Payload for a finished PvP battle: the opponent and an array of chest states, both set once in
 * the constructor.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class PvpBattleFinishedResponseMessageArgs : MessageArgs
    {
        public PvpBattleFinishedResponseMessageArgs(PlayerState opponent, ChestState[] chests)
        {
            Opponent = opponent;
            Chests = chests;
        }

        public PlayerState Opponent { get; }

        public ChestState[] Chests { get; }
    }
}
