using Terminus.Core.Effects;
using Terminus.Core.Helper;

namespace Terminus.Game.Messages
{
    /// <summary>
    /// Messages the screens send and receive.
    /// </summary>
    public static class UiMessageBus
    {
        public static readonly Message<PlayerAvatarSelectedMessageArgs> PlayerAvatarSelected = new Message<PlayerAvatarSelectedMessageArgs>();
        public static readonly Message<PlayerNicknameSelectedMessageArgs> PlayerNicknameSelected = new Message<PlayerNicknameSelectedMessageArgs>();
        public static readonly Message LoginProfile = new Message();
        public static readonly Message Settings = new Message();
        public static readonly Message<ModificationParam, int> UnitStatChange = new Message<ModificationParam, int>();
    }
}
