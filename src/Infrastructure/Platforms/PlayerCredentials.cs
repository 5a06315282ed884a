/*
 * An immutable holder of one PlayFab custom id, set once in the constructor.
 */
namespace Terminus.Infrastructure.Platforms
{
    public sealed class PlayerCredentials
    {
        public PlayerCredentials(string playFabCustomId)
        {
            PlayFabCustomId = playFabCustomId;
        }

        public string PlayFabCustomId { get; }
    }
}
