using UnityEngine;

namespace Terminus.Infrastructure
{
    /// <summary>
    /// Tags the logs with the player they come from.
    /// </summary>
    public static class LogsManager
    {
        public static string UserId { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Debug.Log($"[LogsManager] user id: {userId}");
        }
    }
}
