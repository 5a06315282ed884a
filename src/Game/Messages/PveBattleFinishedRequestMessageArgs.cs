/*
 * Immutable payload reporting a finished PvE battle: the mission and its difficulty, whether the
 * battle was won, and the ids of the challenges fulfilled.
 */
using Terminus.Core.Configs;

namespace Terminus.Game.Messages
{
    public sealed class PveBattleFinishedRequestMessageArgs : MessageArgs
    {
        public PveBattleFinishedRequestMessageArgs(string missionId, bool isVictory, MissionDifficulty missionDifficulty, string[] fulfilledChallenges)
        {
            MissionId = missionId;
            IsVictory = isVictory;
            MissionDifficulty = missionDifficulty;
            FulfilledChallenges = fulfilledChallenges;
        }

        public string MissionId { get; }

        public bool IsVictory { get; }

        public MissionDifficulty MissionDifficulty { get; }

        /// <summary>
        /// The array is stored as passed, so later changes made by the sender show through.
        /// </summary>
        public string[] FulfilledChallenges { get; }
    }
}
