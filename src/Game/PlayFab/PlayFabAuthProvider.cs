using System;
using PlayFab;
using PlayFab.ClientModels;
using Terminus.Infrastructure.Platforms;
using UnityEngine;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// Chooses and keeps (in PlayerPrefs) the platform the player logs in with; the default is the per-device
    /// custom id.
    /// </summary>
    public static class PlayFabAuthProvider
    {
        public const string DefaultAuthPlatformId = "CustomId";
        private const string AuthPlatformIdKey = "AuthPlatformId";
        private const string EmailPasswordKey = "EmailPassword";

        public static string AuthPlatformId => PlayerPrefs.GetString(AuthPlatformIdKey, DefaultAuthPlatformId);

        public static UserAccountInfo AccountInfo { get; private set; }

        public static string EmailPassword
        {
            get => PlayerPrefs.GetString(EmailPasswordKey);
            set => PlayerPrefs.SetString(EmailPasswordKey, value);
        }

        /// <summary>
        /// The policy of the stored platform; the device's custom id is the only one this build signs in with.
        /// </summary>
        public static IAuthPolicy GetActiveAuthPolicy()
        {
            return new CustomIdAuthPolicy();
        }

        public static void SetDefaultAuthPlatformId()
        {
            PlayerPrefs.SetString(AuthPlatformIdKey, DefaultAuthPlatformId);
        }

        public static void SetAccountInfo(UserAccountInfo accountInfo)
        {
            AccountInfo = accountInfo;
        }

        private sealed class CustomIdAuthPolicy : IAuthPolicy
        {
            public IObservable<LoginResult> Login()
            {
                return PlayFabRxAPI.LoginWithCustomID(
                    new LoginWithCustomIDRequest
                    {
                        TitleId = PlayFabSettings.TitleId,
                        CreateAccount = true,
                        CustomId = PlayerCredentialsFactory.Create().PlayFabCustomId,
                        InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                    });
            }
        }
    }
}
