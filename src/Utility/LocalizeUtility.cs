/*
 * Picks the starting language for I2 Localization from the operating-system language and limits
 * which languages are in use. Only English and Russian are mapped, and any other system language
 * falls back to English. InitializeI2 replaces the current language when it is not recognised,
 * turns on culture switching, and flags every language outside the supported list.
 */
using System.Collections.Generic;
using Terminus.Extensions;
using UnityEngine;
using I2.Loc;

// ReSharper disable once CheckNamespace
namespace Terminus.Utility
{
    public class LocalizeUtility
    {
        private const string ru = "ru";
        private const string en = "en";
        private const string fr = "fr";
        private const string de = "de";
        private const string pl = "pl";
        private const string uk = "uk";
        private const string it = "it";
        private const string zhcn = "zh-CN";

        private static readonly List<string> Languages = new List<string>
        {
            en,
            ru,
        };

        private static readonly Dictionary<SystemLanguage, string> SystemLanguageCodes = new Dictionary<SystemLanguage, string>
        {
            {SystemLanguage.English, en},
            {SystemLanguage.Russian, ru},
        };

        private static string SystemLanguageCode
        {
            get
            {
                string code;
                if (!SystemLanguageCodes.TryGetValue(Application.systemLanguage, out code))
                {
                    code = en;
                }
                return code;
            }
        }

        public static string DefaultLanguageCode
        {
            get
            {
                var systemCode = SystemLanguageCode;
                return Languages.Contains(systemCode) ? systemCode : en;
            }
        }

        public static void InitializeI2()
        {
            // An empty language name for the current code means the sources do not know it, so the
            // system language is used instead.
            if (LocalizationManager.GetLanguageFromCode(LocalizationManager.CurrentLanguageCode).IsNullOrEmpty())
            {
                LocalizationManager.CurrentLanguageCode = SystemLanguageCode;
            }

            LocalizationManager.EnableChangingCultureInfo(true);

            foreach (var source in LocalizationManager.Sources)
            {
                foreach (var languageData in source.mLanguages)
                {
                    // Each language in every source gets flag 0 when its code is in Languages and
                    // 1 otherwise; for example, fr gets 1.
                    languageData.Flags = (byte)(Languages.Contains(languageData.Code) ? 0 : 1);
                }
            }
        }
    }
}
