/*
 * Immutable payload carrying the nickname a player picked, set once through the constructor.
 */
namespace Terminus.Game.Messages
{
    public sealed class PlayerNicknameSelectedMessageArgs : MessageArgs
    {
        public PlayerNicknameSelectedMessageArgs(string nickname)
        {
            Nickname = nickname;
        }

        public string Nickname { get; }
    }
}
