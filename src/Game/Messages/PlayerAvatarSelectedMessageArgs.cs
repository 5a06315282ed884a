/*
 * Immutable payload carrying the chosen portrait; ToString prints the property name, a colon and
 * the value.
 */
namespace Terminus.Game.Messages
{
    public sealed class PlayerAvatarSelectedMessageArgs : MessageArgs
    {
        public PlayerAvatarSelectedMessageArgs(string portrait)
        {
            Portrait = portrait;
        }

        public string Portrait { get; }

        public override string ToString()
        {
            return $"{nameof(Portrait)}: {Portrait}";
        }
    }
}
