/*
 * Immutable message payload carrying a card id and the slot index it was assigned to; ToString
 * prints both as name-value pairs.
 */
namespace Terminus.Game.Messages
{
    public sealed class CardAssignedToSlotMessageArgs : MessageArgs
    {
        public CardAssignedToSlotMessageArgs(string cardId, int slotIndex)
        {
            CardId = cardId;
            SlotIndex = slotIndex;
        }

        public string CardId { get; }

        public int SlotIndex { get; }

        public override string ToString()
        {
            return $"{nameof(CardId)}: {CardId}, {nameof(SlotIndex)}: {SlotIndex}";
        }
    }
}
