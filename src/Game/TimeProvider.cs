using System;
using UnityEngine;

namespace Terminus.Game
{
    /// <summary>
    /// The game clock (UTC): the server's time once it is known, advanced by the engine's clock; the device's
    /// clock until then.
    /// </summary>
    public static class TimeProvider
    {
        private static DateTime? _serverTime;
        private static float _serverTimeSetAt;

        public static DateTime Now => _serverTime?.AddSeconds(Time.realtimeSinceStartup - _serverTimeSetAt) ?? DateTime.UtcNow;

        /// <param name="serverTime">Milliseconds since the Unix epoch.</param>
        public static void SetServerTime(long serverTime)
        {
            _serverTime = DateTimeOffset.FromUnixTimeMilliseconds(serverTime).UtcDateTime;
            _serverTimeSetAt = Time.realtimeSinceStartup;
        }
    }
}
