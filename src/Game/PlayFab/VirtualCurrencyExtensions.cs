/*
 * Reads balances from PlayFab's virtual-currency map: each named getter passes its fixed code to
 * GetCurrency, which accepts a null map. GetExpCards walks every CardExpCurrencyCode member and
 * uses its name as the code. The recharge helper turns seconds-to-recharge into an absolute time
 * on the game clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using Terminus.Game.SaveLoad;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// Reads the player's balances from the virtual currencies of the payload; a missing currency reads 0.
    /// </summary>
    public static class VirtualCurrencyExtensions
    {
        public static int GetGold(this Dictionary<string, int> currencies) => currencies.GetCurrency("AU");
        public static int GetStrix(this Dictionary<string, int> currencies) => currencies.GetCurrency("ST");
        public static int GetFlasks(this Dictionary<string, int> currencies) => currencies.GetCurrency("FL");
        public static int GetFame(this Dictionary<string, int> currencies) => currencies.GetCurrency("FM");
        public static int GetChestTokens(this Dictionary<string, int> currencies) => currencies.GetCurrency("CT");
        public static int GetSupplies(this Dictionary<string, int> currencies) => currencies.GetCurrency("SP");
        public static int GetQuestResetTokens(this Dictionary<string, int> currencies) => currencies.GetCurrency("QT");
        public static int GetLeagueStars(this Dictionary<string, int> currencies) => currencies.GetCurrency("LS");

        public static ExpCardsCount GetExpCards(this Dictionary<string, int> currencies)
        {
            // Each enum member becomes a category through ToCategory, and its name, e.g. "EN", is
            // the currency code that is looked up.
            return new ExpCardsCount(Enum.GetValues(typeof(CardExpCurrencyCode))
                                         .Cast<CardExpCurrencyCode>()
                                         .Select(c => new KeyValuePair<Core.CardPresetCategory, int>(c.ToCategory(), currencies.GetCurrency(c.ToString()))));
        }

        /// <summary>
        /// When the next quest reset token arrives; a currency that doesn't recharge gives the default time.
        /// </summary>
        public static DateTime GetQuestResetTokensRecharge(this Dictionary<string, VirtualCurrencyRechargeTime> rechargeTimes)
        {
            if (rechargeTimes == null || !rechargeTimes.TryGetValue("QT", out var recharge))
            {
                return default;
            }

            // Example: 3600 seconds left at 12:00 on the game clock gives 13:00. TimeProvider.Now
            // is used so the result follows the server clock once it is known.
            return TimeProvider.Now + TimeSpan.FromSeconds(recharge.SecondsToRecharge);
        }

        private static int GetCurrency(this Dictionary<string, int> currencies, string code)
        {
            // A null map and a missing code both give 0.
            return currencies != null && currencies.TryGetValue(code, out var amount) ? amount : 0;
        }
    }
}
