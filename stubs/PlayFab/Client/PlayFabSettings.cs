// Stand-in for PlayFab's client SDK settings: where the client sends its calls, and the title and device ids.
using System;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>Base address of the server the client talks to, e.g. "http://127.0.0.1:12345"; calls go to {url}/Client/{ApiName}.</summary>
        public static string ProductionEnvironmentUrl = "http://127.0.0.1";

        public static string TitleId;

        /// <summary>The device's own id, made once per process.</summary>
        public static string DeviceUniqueIdentifier { get; set; } = Guid.NewGuid().ToString("N");
    }
}
