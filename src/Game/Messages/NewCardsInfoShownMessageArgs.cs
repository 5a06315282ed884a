/*
 * Immutable message payload holding an array of card ids.
 */
namespace Terminus.Game.Messages
{
    public sealed class NewCardsInfoShownMessageArgs : MessageArgs
    {
        public NewCardsInfoShownMessageArgs(string[] cards)
        {
            Cards = cards;
        }

        public string[] Cards { get; }

        public override string ToString()
        {
            // Joins the ids with a comma and space, so a and b print as Cards: a, b, and an empty
            // array prints nothing after the colon.
            return $"{nameof(Cards)}: {string.Join(", ", Cards)}";
        }
    }
}
