/*
 * Reads tuning values stored as localization terms: a flag, several print delays and a layout
 * spacing. Each property looks its term up again on every access, so the result follows whatever
 * the localization returns at that moment.
 */
using I2.Loc;
using System;
using Terminus.Core.Helper;
using Terminus.Utility;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class LocalizableArgs
    {
        public static bool IsInitialLetterEnabled => GetBool("LocalizableArgs/InitialLetterEnabled", false);
        /// <summary>
        /// The parsed number is scaled by 1/1000, e.g. a term of "40" gives 0.04; a missing or
        /// unparsable term gives null, and null divided stays null.
        /// </summary>
        public static float? AuthorTextLetterPrintDelay => GetFloat("LocalizableArgs/AuthorTextLetterPrintDelay") / 1000;
        public static float? AuthorTextSentencePrintDelay => GetFloat("LocalizableArgs/AuthorTextSentencePrintDelay") / 1000;
        public static float? ConversationLetterPrintDelay => GetFloat("LocalizableArgs/ConversationLetterPrintDelay") / 1000;
        public static float? ChapterSwicthLetterPrintDelay => GetFloat("LocalizableArgs/ChapterSwicthLetterPrintDelay") / 1000;
        public static float? MultiplayerTeamManagementTooltipLayoutSpacing => GetFloat("LocalizableArgs/MultiplayerTeamManagementTooltipLayoutSpacing");

        private static float? GetFloat(string term, float? defaultValue = null)
        {
            string value = LocalizationUtility.Get(term);
            // On failure the defaultValue is returned, which is null for every property above, so
            // callers must handle null.
            if(!FloatHelper.TryParse(value, out var floatValue))
            {
                return defaultValue;
            }

            return floatValue;
        }

        private static bool GetBool(string term, bool defaultValue = false)
        {
            string value = LocalizationUtility.Get(term);

            // Only the exact, case-sensitive string "y" counts as true; any other text gives
            // false.
            return "y".Equals(value);
        }
    }
}
