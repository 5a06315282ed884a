/*
 * Immutable payload answering a tokens-chest opening: the chest opened, the technical name of the
 * chest that follows it, and the trophies granted.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class OpenTokensChestResponseMessageArgs : MessageArgs
    {
        public OpenTokensChestResponseMessageArgs(string chest, string nextChestTechnicalName, TrophyState[] trophies)
        {
            Chest = chest;
            NextChestTechnicalName = nextChestTechnicalName;
            Trophies = trophies;
        }

        public string Chest { get; }

        public string NextChestTechnicalName { get; }

        public TrophyState[] Trophies { get; }
    }
}
