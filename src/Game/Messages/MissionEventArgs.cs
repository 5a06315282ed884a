/*
 * Base payload for messages about a mission; it stores the mission id and prints it after the
 * label MissionId:.
 */
namespace Terminus.Game.Messages
{
    public class MissionEventArgs : MessageArgs
    {
        public MissionEventArgs(string missionId)
        {
            MissionId = missionId;
        }

        public override string ToString()
        {
            return "MissionId: " + MissionId;
        }

        public string MissionId { get; }
    }
}
