/*
 * Immutable payload asking to start a PvE battle on the given mission at the given difficulty;
 * neither value is checked here.
 */
using Terminus.Core.Configs;

namespace Terminus.Game.Messages
{
    public sealed class PveBattleStartRequestMessageArgs : MessageArgs
    {
        public PveBattleStartRequestMessageArgs(string missionId, MissionDifficulty difficulty)
        {
            MissionId = missionId;
            Difficulty = difficulty;
        }

        public string MissionId { get; }

        public MissionDifficulty Difficulty { get; }
    }
}
