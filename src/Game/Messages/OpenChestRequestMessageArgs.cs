/*
 * Immutable message payload pairing an id with an OpenChestContext, such as one returned by
 * ToOpenChestContext.
 */
namespace Terminus.Game.Messages
{
    public sealed class OpenChestRequestMessageArgs : MessageArgs
    {
        public OpenChestRequestMessageArgs(string id, OpenChestContext context)
        {
            Id = id;
            Context = context;
        }

        public string Id { get; }

        public OpenChestContext Context { get; }
    }
}
