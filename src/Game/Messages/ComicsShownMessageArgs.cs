/*
 * Immutable message payload carrying a single integer comics id, which ToString prints as a
 * name-value pair.
 */
namespace Terminus.Game.Messages
{
    public sealed class ComicsShownMessageArgs : MessageArgs
    {
        public ComicsShownMessageArgs(int comicsId)
        {
            ComicsId = comicsId;
        }

        public int ComicsId { get; }

        public override string ToString()
        {
            return $"{nameof(ComicsId)}: {ComicsId}";
        }
    }
}
