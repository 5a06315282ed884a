/*
 * Payload answering a PvP battle start: a chest technical name, a match id and an array of
 * opponents. All three are set in the constructor and only have getters.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class PvpBattleStartResponseMessageArgs : MessageArgs
    {
        public PvpBattleStartResponseMessageArgs(string chestTechnicalName, string matchId, PlayerState[] opponents)
        {
            ChestTechnicalName = chestTechnicalName;
            MatchId = matchId;
            Opponents = opponents;
        }

        public string ChestTechnicalName { get; }

        public string MatchId { get; }

        public PlayerState[] Opponents { get; }
    }
}
