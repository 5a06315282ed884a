/*
 * Immutable payload answering a finished PvE battle: the mission and difficulty it concerns, a
 * chest state, and NextChest, a string naming the following chest.
 */
using Terminus.Core.Configs;
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class PveBattleFinishedResponseMessageArgs : MessageArgs
    {
        public PveBattleFinishedResponseMessageArgs(string missionId, MissionDifficulty difficulty, ChestState chest, string nextChest)
        {
            MissionId = missionId;
            Difficulty = difficulty;
            Chest = chest;
            NextChest = nextChest;
        }

        public string MissionId { get; }

        public MissionDifficulty Difficulty { get; }

        public ChestState Chest { get; }

        public string NextChest { get; }
    }
}
