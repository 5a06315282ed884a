/*
 * Immutable message payload holding one GameState reference; it does not override ToString, so it
 * prints as ().
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class GameLoadedMessageArgs : MessageArgs
    {
        public GameLoadedMessageArgs(GameState game)
        {
            Game = game;
        }

        public GameState Game { get; }
    }
}
