using UnityEngine;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// The sign-in details kept on the device.
    /// </summary>
    public static class PlayFabAuthProvider
    {
        private const string EmailPasswordKey = "EmailPassword";

        public static string EmailPassword
        {
            get => PlayerPrefs.GetString(EmailPasswordKey);
            set => PlayerPrefs.SetString(EmailPasswordKey, value);
        }
    }
}
