/*
 * Immutable message payload holding a Building, a card index and a TrophyState that may be null.
 */
using Terminus.Core.Configs;
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class EventRewardPurchaseEventArgs : MessageArgs
    {
        public EventRewardPurchaseEventArgs(Building building, int cardIndex, TrophyState trophy)
            : this(building, cardIndex)
        {
            Trophy = trophy;
        }

        /// <summary>
        /// Leaves Trophy null; the three-argument constructor chains here and then sets Trophy.
        /// </summary>
        public EventRewardPurchaseEventArgs(Building building, int cardIndex)
        {
            Building = building;
            Trophy = null;
            CardIndex = cardIndex;
        }

        /// <summary>
        /// Builds a new instance with the trophy set and leaves this one unchanged.
        /// </summary>
        public EventRewardPurchaseEventArgs With(TrophyState trophy)
        {
            return new EventRewardPurchaseEventArgs(Building, CardIndex, trophy);
        }

        public Building Building { get; }

        public int CardIndex { get; }

        public TrophyState Trophy { get; }
    }
}
