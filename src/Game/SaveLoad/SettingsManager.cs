using System;
using I2.Loc;
using Terminus.Extensions;
using Terminus.Game.Messages;
using Terminus.Utility;
using UnityEngine;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// The player's settings, kept in PlayerPrefs under "Settings".
	/// </summary>
	public static class SettingsManager
	{
		private const string Key = "Settings";

		[Serializable]
		public class SettingsData
		{
			public string Language;
		}

		public static SettingsData Settings { get; private set; } = new SettingsData();

		public static void Read()
		{
			var text = PlayerPrefs.GetString(Key);
			Settings = text.IsNullOrEmpty() ? new SettingsData() : UnityEngine.JsonUtility.FromJson<SettingsData>(text);
			if (Settings.Language.IsNullOrEmpty())
			{
				Settings.Language = LocalizeUtility.DefaultLanguageCode;
			}
		}

		public static void Save()
		{
			PlayerPrefs.SetString(Key, UnityEngine.JsonUtility.ToJson(Settings));
		}

		/// <summary>
		/// Sets the language; at start the localization is set up first, later the screens are told.
		/// </summary>
		public static void Apply(bool initial)
		{
			if (initial)
			{
				LocalizeUtility.InitializeI2();
			}
			LocalizationManager.CurrentLanguageCode = Settings.Language;
			if (!initial)
			{
				UiMessageBus.LanguageChanged.Send();
			}
		}
	}
}
