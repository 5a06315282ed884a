// Stand-in for I2 Localization's LocalizationManager: terms per language from the project's terms file (Resources "I2Languages"), parameters, the language list and the current language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public const string TermsResource = "I2Languages";
        private const string LanguagePref = "I2 Language";
        private static readonly string[] RightToLeftCodes = {"ar", "he", "fa", "ur"};
        private static readonly Regex ParamPattern = new Regex(@"\{\[([^\]]+)\]\}");
        private static List<LanguageSourceData> _sources;

        public static event Action OnLocalizeEvent;

        public static bool IsChangingCultureInfo { get; private set; }

        public static List<LanguageSourceData> Sources
        {
            get
            {
                if (_sources == null)
                {
                    _sources = new List<LanguageSourceData>();
                    var asset = Resources.Load<TextAsset>(TermsResource);
                    if (asset != null)
                    {
                        var source = new LanguageSourceData();
                        source.Import_TSV(asset.text);
                        _sources.Add(source);
                    }
                }
                return _sources;
            }
        }

        /// <summary>
        /// The code saved by the last set; empty while none is saved.
        /// </summary>
        public static string CurrentLanguageCode
        {
            get => PlayerPrefs.GetString(LanguagePref, "");
            set
            {
                if (CurrentLanguageCode == value)
                {
                    return;
                }
                PlayerPrefs.SetString(LanguagePref, value);
                LocalizeAll();
            }
        }

        public static string CurrentLanguage
        {
            get => GetLanguageFromCode(CurrentLanguageCode);
            set => CurrentLanguageCode = GetLanguageCode(value);
        }

        public static bool IsRight2Left => RightToLeftCodes.Contains(CurrentLanguageCode);

        public static void EnableChangingCultureInfo(bool bEnable)
        {
            // Only the flag is stored. Unlike I2, no thread culture is ever changed.
            IsChangingCultureInfo = bEnable;
        }

        /// <summary>
        /// exactMatch is ignored, so only an equal code matches.
        /// </summary>
        public static string GetLanguageFromCode(string Code, bool exactMatch = true) =>
            AllLanguages().FirstOrDefault(l => l.Code == Code)?.Name ?? "";

        public static string GetLanguageCode(string Language) =>
            AllLanguages().FirstOrDefault(l => l.Name == Language)?.Code ?? "";

        public static List<string> GetAllLanguages(bool SkipDisabled = true) =>
            Sources.SelectMany(s => s.GetLanguages(SkipDisabled)).Distinct().ToList();

        public static void LocalizeAll(bool Force = false)
        {
            // Force is ignored and only the event is raised, while I2 also relocalizes its
            // Localize components.
            OnLocalizeEvent?.Invoke();
        }

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            // The right-to-left arguments are ignored, so text in right-to-left languages comes
            // back as stored, where I2 reorders it for display.
            TryGetTranslation(Term, out var translation, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers,
                applyParameters, localParametersRoot, overrideLanguage);
            return translation;
        }

        /// <summary>
        /// Looks the term up in the current language (or overrideLanguage, a name or a code); with no
        /// current language the first one is used.
        /// </summary>
        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true,
            int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false,
            GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            Translation = null;
            if (string.IsNullOrEmpty(Term))
            {
                return false;
            }
            var code = overrideLanguage ?? CurrentLanguageCode;
            foreach (var source in Sources)
            {
                var term = source.GetTermData(Term);
                if (term == null)
                {
                    continue;
                }
                var index = source.GetLanguageIndexFromCode(code);
                if (index < 0) index = source.GetLanguageIndex(code);
                if (index < 0) index = 0;
                Translation = term.Languages[index];
                if (applyParameters)
                {
                    ApplyLocalizationParams(ref Translation, localParametersRoot);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces each {[NAME]} with the value set on a LocalizationParamsManager of root; unknown
        /// names stay as written.
        /// </summary>
        public static void ApplyLocalizationParams(ref string translation, GameObject root)
        {
            if (translation == null || root == null)
            {
                return;
            }
            var managers = root.GetComponents<LocalizationParamsManager>();
            translation = ParamPattern.Replace(translation, match =>
                managers.Select(m => m.GetParameterValue(match.Groups[1].Value)).FirstOrDefault(v => v != null)
                ?? match.Value);
        }

        private static IEnumerable<LanguageData> AllLanguages() => Sources.SelectMany(s => s.mLanguages);
    }
}
