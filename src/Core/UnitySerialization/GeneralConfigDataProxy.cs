/*
 * Converts the general game config between GeneralConfigData and one serializable proxy. Plain
 * numbers and strings are copied as they are, and nested values go through the implicit
 * conversions of their own proxy types. List fields pass through SerializationUtility with
 * identity selectors. The PlayerLeveling mapping is split into a keys list and a values list on
 * the way in and rejoined on the way out. Both operators handle the same set of fields, so a field
 * added to one operator must be added to the other or it is lost on a round trip.
 */
using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class GeneralConfigDataProxy
    {
        /// <summary>
        /// IsNull treats a null reference and NotNull false alike, and only the proxy-from-origin
        /// operator sets this to true.
        /// </summary>
        public bool NotNull;

        public LevelingConfigDataProxy LevelingCharacters;
        public LevelingConfigDataProxy LevelingSupports;
        public CardAmountDataProxy MaxCards;
        public CardAmountDataProxy BasePower;
        public ListProxyEventSlotConfigDataProxy Events;
        public MineConfigDataProxy Mine;
        /// <summary>
        /// PlayerLevelingKeys and PlayerLevelingValues together hold the PlayerLeveling mapping.
        /// One Convert call fills them and another reads them back, so they must be edited
        /// together.
        /// </summary>
        public ListProxyInt32 PlayerLevelingKeys;
        public ListProxyInt32 PlayerLevelingValues;
        public int GoldPerExpiriencePoint;
        public int SameCategoryExpMult;
        public int DiffCategoryExpMult;
        public string ComicsSceneNameFormat;
        public int PvpOpponentSearchPrice;
        public ListProxyString FinalVideoUrl;
        public int MaxGoldPerDay;
        /// <summary>
        /// BattleUnitsAnimationSpeed and BattleFxAnimationSpeed are copied as floats with no range
        /// check, so zero or negative values pass through as they are.
        /// </summary>
        public float BattleUnitsAnimationSpeed;
        public float BattleFxAnimationSpeed;
        public int MaxSupplies;
        public float SuppliesPerMinute;
        /// <summary>
        /// Read back through CurrencyExchangeRateProxy, so a null or empty proxy here becomes
        /// default(CurrencyExchangeRate), not null. A default rate is stored as a null proxy.
        /// </summary>
        public CurrencyExchangeRateProxy SuppliesExchangeRate;
        public int MaxStoredChests;
        public int MaxDailyChests;
        public int DailyChestTokensReward;
        public float DailyChestHours;
        public string DailyChestTechnicalName;
        public int DailyQuestTokensReward;
        public int DailyQuestGoldReward;
        public int FreeShopChestHours;
        public HubTimeProxy DailyQuestRechargeTime;
        public HubTimeProxy DailyQuestRechargeUpdateDelayTime;
        /// <summary>
        /// Goes through ExpPerCardRarityDataProxy, where a proxy with NotNull false reads back as
        /// null.
        /// </summary>
        public ExpPerCardRarityDataProxy ExpPerCard;
        public int LoginReward;
        public int RateMeFirstDelay;
        public int RateMeRepeat;

        public static bool IsNull(GeneralConfigDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator GeneralConfigData(GeneralConfigDataProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            // Events and FinalVideoUrl are rebuilt with ConvertArray, and PlayerLeveling is
            // rebuilt from the two int lists. Every other field is a direct copy or a nested
            // conversion.
            return new GeneralConfigData
            {
                LevelingCharacters = proxy.LevelingCharacters,
                LevelingSupports = proxy.LevelingSupports,
                MaxCards = proxy.MaxCards,
                BasePower = proxy.BasePower,
                Events = SerializationUtility.ConvertArray<EventSlotConfigDataProxy, EventSlotConfigData>(proxy.Events, a=>a),
                Mine = proxy.Mine,
                PlayerLeveling = SerializationUtility.Convert<int, int, int, int>(proxy.PlayerLevelingKeys, proxy.PlayerLevelingValues, key=>key, value=>value),
                GoldPerExpiriencePoint = proxy.GoldPerExpiriencePoint,
                SameCategoryExpMult = proxy.SameCategoryExpMult,
                DiffCategoryExpMult = proxy.DiffCategoryExpMult,
                ComicsSceneNameFormat = proxy.ComicsSceneNameFormat,
                PvpOpponentSearchPrice = proxy.PvpOpponentSearchPrice,
                FinalVideoUrl = SerializationUtility.ConvertArray(proxy.FinalVideoUrl, a=>a),
                MaxGoldPerDay = proxy.MaxGoldPerDay,
                BattleUnitsAnimationSpeed = proxy.BattleUnitsAnimationSpeed,
                BattleFxAnimationSpeed = proxy.BattleFxAnimationSpeed,
                MaxSupplies = proxy.MaxSupplies,
                SuppliesPerMinute = proxy.SuppliesPerMinute,
                SuppliesExchangeRate = proxy.SuppliesExchangeRate,
                MaxStoredChests = proxy.MaxStoredChests,
                MaxDailyChests = proxy.MaxDailyChests,
                DailyChestTokensReward = proxy.DailyChestTokensReward,
                DailyChestHours = proxy.DailyChestHours,
                DailyChestTechnicalName = proxy.DailyChestTechnicalName,
                DailyQuestTokensReward = proxy.DailyQuestTokensReward,
                DailyQuestGoldReward = proxy.DailyQuestGoldReward,
                FreeShopChestHours = proxy.FreeShopChestHours,
                DailyQuestRechargeTime = proxy.DailyQuestRechargeTime,
                DailyQuestRechargeUpdateDelayTime = proxy.DailyQuestRechargeUpdateDelayTime,
                ExpPerCard = proxy.ExpPerCard,
                LoginReward = proxy.LoginReward,
                RateMeFirstDelay = proxy.RateMeFirstDelay,
                RateMeRepeat = proxy.RateMeRepeat,
            };
        }

        public static implicit operator GeneralConfigDataProxy(GeneralConfigData origin)
        {
            if (Equals(origin, null))
                return null;

            // The proxy is filled step by step instead of with an object initializer, because the
            // PlayerLeveling step passes two of its fields by ref, which an initializer cannot do.
            var o = new GeneralConfigDataProxy();
            o.NotNull = true;
            o.LevelingCharacters = origin.LevelingCharacters;
            o.LevelingSupports = origin.LevelingSupports;
            o.MaxCards = origin.MaxCards;
            o.BasePower = origin.BasePower;
            o.Events = SerializationUtility.ConvertArray<EventSlotConfigData, EventSlotConfigDataProxy>(origin.Events, a=>a);
            o.Mine = origin.Mine;
            // Fills PlayerLevelingKeys and PlayerLevelingValues from origin.PlayerLeveling through
            // the ref arguments, with identity selectors so each int is kept as it is.
            SerializationUtility.Convert(origin.PlayerLeveling, k=>k, v=>v, ref o.PlayerLevelingKeys, ref o.PlayerLevelingValues);
            o.GoldPerExpiriencePoint = origin.GoldPerExpiriencePoint;
            o.SameCategoryExpMult = origin.SameCategoryExpMult;
            o.DiffCategoryExpMult = origin.DiffCategoryExpMult;
            o.ComicsSceneNameFormat = origin.ComicsSceneNameFormat;
            o.PvpOpponentSearchPrice = origin.PvpOpponentSearchPrice;
            o.FinalVideoUrl = SerializationUtility.ConvertArray(origin.FinalVideoUrl, a=>a);
            o.MaxGoldPerDay = origin.MaxGoldPerDay;
            o.BattleUnitsAnimationSpeed = origin.BattleUnitsAnimationSpeed;
            o.BattleFxAnimationSpeed = origin.BattleFxAnimationSpeed;
            o.MaxSupplies = origin.MaxSupplies;
            o.SuppliesPerMinute = origin.SuppliesPerMinute;
            o.SuppliesExchangeRate = origin.SuppliesExchangeRate;
            o.MaxStoredChests = origin.MaxStoredChests;
            o.MaxDailyChests = origin.MaxDailyChests;
            o.DailyChestTokensReward = origin.DailyChestTokensReward;
            o.DailyChestHours = origin.DailyChestHours;
            o.DailyChestTechnicalName = origin.DailyChestTechnicalName;
            o.DailyQuestTokensReward = origin.DailyQuestTokensReward;
            o.DailyQuestGoldReward = origin.DailyQuestGoldReward;
            o.FreeShopChestHours = origin.FreeShopChestHours;
            o.DailyQuestRechargeTime = origin.DailyQuestRechargeTime;
            o.DailyQuestRechargeUpdateDelayTime = origin.DailyQuestRechargeUpdateDelayTime;
            o.ExpPerCard = origin.ExpPerCard;
            o.LoginReward = origin.LoginReward;
            o.RateMeFirstDelay = origin.RateMeFirstDelay;
            o.RateMeRepeat = origin.RateMeRepeat;
            // The returned proxy is always marked NotNull, even if every field of origin is zero
            // or null.
            return o;
        }        
    }
}
