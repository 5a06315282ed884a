/*
 * Immutable message payload naming an upgrade target by id together with its ExpCardsCount;
 * ToString shows the count's own text inside parentheses.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class CardUpgradeMessageArgs : MessageArgs
    {
        public string TargetId { get; }

        public ExpCardsCount CardsCount { get; }

        public CardUpgradeMessageArgs(string targetId, ExpCardsCount cardsCount)
        {
            TargetId = targetId;
            CardsCount = cardsCount;
        }

        public override string ToString()
        {
            return $"{nameof(TargetId)}: {TargetId}, {nameof(CardsCount)}: ({CardsCount})";
        }
    }
}
