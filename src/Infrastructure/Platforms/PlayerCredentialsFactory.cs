using System;
using UnityEngine;

namespace Terminus.Infrastructure.Platforms
{
    /// <summary>
    /// The device's credentials: a custom id made once per device and kept in PlayerPrefs.
    /// </summary>
    public static class PlayerCredentialsFactory
    {
        private const string CustomIdKey = "PlayFabCustomId";

        public static PlayerCredentials Create()
        {
            var customId = PlayerPrefs.GetString(CustomIdKey);
            if (string.IsNullOrEmpty(customId))
            {
                customId = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(CustomIdKey, customId);
                PlayerPrefs.Save();
            }

            return new PlayerCredentials(customId);
        }
    }
}
