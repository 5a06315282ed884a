/*
 * Wraps I2 Localization lookups behind short calls and formats durations as localized text.
 * Parameterized translations go through one shared LocalizationParamsManager. GetParams empties
 * and returns it, the caller fills in parameters, and GetTranslation resolves the term against it.
 * Each set of parameters must therefore be used before the next GetParams call.
 */
using System;
using I2.Loc;
using UnityEngine;

namespace Terminus.Utility
{
    public static class LocalizationUtility
    {
        /// <summary>
        /// Lives on a GameObject flagged DontSave, so it is not written into scenes.
        /// </summary>
        private static LocalizationParamsManager _params;

        public static LocalizationParamsManager GetParams()
        {
            if (_params != null)
            {
                _params._Params.Clear();
                return _params;
            }

            _params = new GameObject("Localization params utility") {hideFlags = HideFlags.DontSave}
                .AddComponent<LocalizationParamsManager>();
            return _params;
        }

        public static bool IsTermValid(string term)
        {
            return LocalizationManager.TryGetTranslation(term, out _, true, 0, true, false, null, null);
        }

        public static string GetTranslation(string term, LocalizationParamsManager localizationParams)
        {
            // Passes the params object's GameObject so the term's parameters are filled from it.
            return LocalizationManager.GetTermTranslation(term, LocalizationManager.IsRight2Left, 0, true, true, localizationParams.gameObject, null);
        }

        public static string GetTranslation(string term)
        {
            return LocalizationManager.GetTermTranslation(term, LocalizationManager.IsRight2Left, 0, true, true, null, null);
        }

        /// <summary>
        /// The Get overloads pass false for both flags that GetTranslation sets to true, and they
        /// supply no parameter source.
        /// </summary>
        public static string Get(string Term)
        {
            return LocalizationManager.GetTermTranslation(Term, LocalizationManager.IsRight2Left, 0, false, false, null, null);
        }

        public static string Get(string Term, bool FixForRTL)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, 0, false, false, null, null);
        }

        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, false, false, null, null);
        }

        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers, false, null, null);
        }

        public static string ToLocalizedString(this TimeSpan timeSpan)
        {
            var @params = GetParams();

            string key;
            // Example: 1 h 5 min 30 s has TotalHours of about 1.09, so the hours format gets HOURS
            // 01 and MINTS 05 and the seconds are dropped. 45 min 30 s uses the minutes format
            // with MINTS 45 and SECND 30.
            if (timeSpan.TotalHours >= 1)
            {
                key = "CommonUI/TimeHoursFormat";
                @params.SetParameterValue("HOURS", timeSpan.Hours.ToString("D2"));
                @params.SetParameterValue("MINTS", timeSpan.Minutes.ToString("D2"));
            }
            else
            {
                key = "CommonUI/TimeMinsFormat";
                @params.SetParameterValue("MINTS", timeSpan.Minutes.ToString("D2"));
                @params.SetParameterValue("SECND", timeSpan.Seconds.ToString("D2"));
            }
            return GetTranslation(key, @params);
        }
    }
}
