/*
 * Immutable message payload holding an array of granted TrophyState entries; the array reference
 * is stored as given.
 */
using Terminus.Core.Configs;
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class MenhirCardsGrantedMessageArgs : MessageArgs
    {
        public MenhirCardsGrantedMessageArgs(TrophyState[] trophies)
        {
            Trophies = trophies;
        }

        public TrophyState[] Trophies { get; }
    }
}
