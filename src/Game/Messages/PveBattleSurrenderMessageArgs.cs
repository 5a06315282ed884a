/*
 * Immutable message payload with a mission id and MissionDifficulty; it derives straight from
 * MessageArgs, not MissionEventArgs, so it prints as ().
 */
using Terminus.Core.Configs;

namespace Terminus.Game.Messages
{
    public sealed class PveBattleSurrenderMessageArgs : MessageArgs
    {
        public PveBattleSurrenderMessageArgs(string missionId, MissionDifficulty missionDifficulty)
        {
            MissionId = missionId;
            MissionDifficulty = missionDifficulty;
        }

        public string MissionId { get; }

        public MissionDifficulty MissionDifficulty { get; }
    }
}
