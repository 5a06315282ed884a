/*
 * Mission message that adds a MissionDifficulty to the mission id kept by MissionEventArgs.
 */
using Terminus.Core.Configs;

namespace Terminus.Game.Messages
{
    public sealed class MissionDifficultyUnlockShownEventArgs : MissionEventArgs
    {
        public MissionDifficulty MissionDifficulty { get; }

        public MissionDifficultyUnlockShownEventArgs(string missionId, MissionDifficulty missionDifficulty) : base(missionId)
        {
            MissionDifficulty = missionDifficulty;
        }

        /// <summary>
        /// Adds the difficulty to the base text, giving MissionId: &lt;id&gt;, MissionDifficulty:
        /// &lt;value&gt;.
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(MissionDifficulty)}: {MissionDifficulty}";
        }
    }
}
