/*
 * Converts game configuration objects to and from flat [Serializable] proxy classes. Each config
 * type has one proxy with a pair of implicit operators, one in each direction. Every proxy carries
 * a NotNull flag that only the operator from the config sets, and IsNull treats a null reference
 * or an unflagged proxy as absent. Keyed collections are stored as a key list plus a value list,
 * and plain lists as ListProxy fields, all passed through SerializationUtility. Nested proxies
 * such as stages and rewards convert through their own operators, so assigning one MissionData to
 * a MissionDataProxy converts its whole tree.
 */
using System;
using System.Linq;

using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization {
    /// <summary>
    /// Serializable form of MineConfigData, whose keyed Levels and RateLevels collections are each
    /// split into a key list and a value list.
    /// </summary>
    [Serializable]
    public sealed class MineConfigDataProxy {
        /// <summary>
        /// False in a default-constructed proxy; only the operator from MineConfigData sets it, and
        /// IsNull then reads false as an absent config.
        /// </summary>
        public bool NotNull;
        /// <summary>
        /// This class reads and writes each key list only together with its value list, through
        /// SerializationUtility.Convert: LevelsKeys goes with LevelsValues, and RateLevelsKeys goes
        /// with RateLevelsValues.
        /// </summary>
        public ListProxyInt32 LevelsKeys;
        public ListProxyMineLevelDataProxy LevelsValues;
        public ListProxyInt32 RateLevelsKeys;
        public ListProxyMineRateLevelDataProxy RateLevelsValues;

        /// <summary>
        /// This is the null test used by the conversion to MineConfigData. For example, new
        /// MineConfigDataProxy() has NotNull false, so it returns true just as a null reference
        /// does.
        /// </summary>
        public static bool IsNull(MineConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// The value selectors cast each element through MineLevelDataProxy's or
        /// MineRateLevelDataProxy's own operator. An element whose NotNull is false is therefore
        /// handed back as null rather than as a zeroed object.
        /// </summary>
        public static implicit operator MineConfigData(MineConfigDataProxy proxy) {
            if (MineConfigDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            // The key selectors are identity functions because the int keys need no conversion;
            // only the values change type.
            return new MineConfigData {
                Levels = SerializationUtility.Convert(
                    proxy.LevelsKeys,
                    proxy.LevelsValues,
                    (int key) => key,
                    (MineLevelDataProxy value) => (MineLevelData)value
                ),
                RateLevels = SerializationUtility.Convert(
                    proxy.RateLevelsKeys,
                    proxy.RateLevelsValues,
                    (int key) => key,
                    (MineRateLevelDataProxy value) => (MineRateLevelData)value
                )
            };
        }

        public static implicit operator MineConfigDataProxy(MineConfigData origin) {
            // This is the static object.Equals, which is true here only when origin itself is
            // null.
            if (Equals(origin, null))
            {
                return null;
            }
            
            // The proxy has to exist before the Convert calls below, because they write its list
            // fields through ref, and an object initializer cannot refer to the object it is
            // building.
            var proxy = new MineConfigDataProxy {
                NotNull = true
            };
            
            // Fills LevelsKeys and LevelsValues together from origin.Levels, turning each
            // MineLevelData into a proxy with MineLevelDataProxy's operator.
            SerializationUtility.Convert(
                origin.Levels,
                (int k) => k,
                (MineLevelData v) => (MineLevelDataProxy)v,
                ref proxy.LevelsKeys,
                ref proxy.LevelsValues
            );
            
            // Same step for RateLevels, using MineRateLevelDataProxy's operator for each value.
            SerializationUtility.Convert(
                origin.RateLevels,
                (int k) => k,
                (MineRateLevelData v) => (MineRateLevelDataProxy)v,
                ref proxy.RateLevelsKeys,
                ref proxy.RateLevelsValues
            );
            
            return proxy;
        }
    }

    /// <summary>
    /// Proxy for one rate level. NotNull, IsNull and both operators follow the same null-flag rule
    /// as MineConfigDataProxy.
    /// </summary>
    [Serializable]
    public sealed class MineRateLevelDataProxy {
        public bool NotNull;
        public int PerHour;
        public int Price;

        public static bool IsNull(MineRateLevelDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// A null or unflagged proxy gives null; otherwise PerHour and Price are copied unchanged.
        /// </summary>
        public static implicit operator MineRateLevelData(MineRateLevelDataProxy proxy) {
            if (MineRateLevelDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new MineRateLevelData {
                PerHour = proxy.PerHour,
                Price = proxy.Price
            };
        }

        /// <summary>
        /// A null origin gives a null proxy, which converts back to null, so an absent rate level
        /// survives the round trip.
        /// </summary>
        public static implicit operator MineRateLevelDataProxy(MineRateLevelData origin) {
            if (Equals(origin, null))
            {
                return null;
            }
            
            // Setting NotNull here is what lets IsNull tell this proxy apart from a
            // default-constructed one with the same PerHour and Price.
            return new MineRateLevelDataProxy {
                NotNull = true,
                PerHour = origin.PerHour,
                Price = origin.Price
            };
        }
    }

    /// <summary>
    /// Proxy for one mine level: Max and Price are copied field by field, with the same null
    /// handling as MineRateLevelDataProxy.
    /// </summary>
    [Serializable]
    public sealed class MineLevelDataProxy {
        public bool NotNull;
        public int Max;
        public int Price;

        public static bool IsNull(MineLevelDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy gives null, not a MineLevelData with Max and Price of zero.
        /// </summary>
        public static implicit operator MineLevelData(MineLevelDataProxy proxy) {
            if (MineLevelDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new MineLevelData {
                Max = proxy.Max,
                Price = proxy.Price
            };
        }

        /// <summary>
        /// Flags the new proxy so that a later IsNull check sees it as present.
        /// </summary>
        public static implicit operator MineLevelDataProxy(MineLevelData origin) {
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new MineLevelDataProxy {
                NotNull = true,
                Max = origin.Max,
                Price = origin.Price
            };
        }
    }

    /// <summary>
    /// Unlike the types above, this one compares against default(CardAmountData) instead of null
    /// and returns that default for an absent proxy.
    /// </summary>
    [Serializable]
    public sealed class CardAmountDataProxy {
        public bool NotNull;
        public int Common;
        public int Epic;
        public int Legendary;

        public static bool IsNull(CardAmountDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy becomes default(CardAmountData), which is exactly the value the reverse
        /// operator turns into a null proxy, so default round-trips to default.
        /// </summary>
        public static implicit operator CardAmountData(CardAmountDataProxy proxy) {
            if (CardAmountDataProxy.IsNull(proxy)) {
                return default(CardAmountData);
            }
            
            
            return new CardAmountData {
                Common = proxy.Common,
                Epic = proxy.Epic,
                Legendary = proxy.Legendary
            };
        }

        public static implicit operator CardAmountDataProxy(CardAmountData origin) {
            // The static object.Equals defers to origin.Equals once both arguments are non-null.
            // Any origin equal to the default value gives a null proxy, and none of its Common,
            // Epic or Legendary values are kept.
            if (Equals(origin, default(CardAmountData)))
            {
                return null;
            }
            
            // Only origins that differ from default reach this point, so every proxy built here is
            // flagged.
            return new CardAmountDataProxy {
                NotNull = true,
                Common = origin.Common,
                Epic = origin.Epic,
                Legendary = origin.Legendary
            };
        }
    }

    /// <summary>
    /// Follows the same default-based rule as CardAmountDataProxy; EpicRate is a float copied as
    /// is.
    /// </summary>
    [Serializable]
    public sealed class EventSlotConfigDataProxy {
        public bool NotNull;
        public int Gold;
        public int Fame;
        public float EpicRate;

        public static bool IsNull(EventSlotConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy becomes default(EventSlotConfigData), matching the value the reverse
        /// operator maps to null.
        /// </summary>
        public static implicit operator EventSlotConfigData(EventSlotConfigDataProxy proxy) {
            if (EventSlotConfigDataProxy.IsNull(proxy)) {
                return default(EventSlotConfigData);
            }
            
            
            return new EventSlotConfigData {
                Gold = proxy.Gold,
                Fame = proxy.Fame,
                EpicRate = proxy.EpicRate
            };
        }

        public static implicit operator EventSlotConfigDataProxy(EventSlotConfigData origin) {
            // An origin equal to default(EventSlotConfigData) produces no proxy, so its Gold, Fame
            // and EpicRate are not stored.
            if (Equals(origin, default(EventSlotConfigData)))
            {
                return null;
            }
            
            return new EventSlotConfigDataProxy {
                NotNull = true,
                Gold = origin.Gold,
                Fame = origin.Fame,
                EpicRate = origin.EpicRate
            };
        }
    }

    /// <summary>
    /// Holds four time components as SeializableNullableSingle, copied field by field in both
    /// directions. An absent value maps to default(HubTime), as in CardAmountDataProxy.
    /// </summary>
    [Serializable]
    public sealed class HubTimeProxy {
        public bool NotNull;
        public SeializableNullableSingle Days;
        public SeializableNullableSingle Hours;
        public SeializableNullableSingle Mins;
        public SeializableNullableSingle Secs;

        public static bool IsNull(HubTimeProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy becomes default(HubTime); otherwise Days, Hours, Mins and Secs are
        /// assigned one by one.
        /// </summary>
        public static implicit operator HubTime(HubTimeProxy proxy) {
            if (HubTimeProxy.IsNull(proxy)) {
                return default(HubTime);
            }
            
            
            return new HubTime {
                Days = proxy.Days,
                Hours = proxy.Hours,
                Mins = proxy.Mins,
                Secs = proxy.Secs
            };
        }

        public static implicit operator HubTimeProxy(HubTime origin) {
            // A HubTime equal to default(HubTime) produces no proxy at all, and a null proxy
            // converts back to that same default.
            if (Equals(origin, default(HubTime)))
            {
                return null;
            }
            
            return new HubTimeProxy {
                NotNull = true,
                Days = origin.Days,
                Hours = origin.Hours,
                Mins = origin.Mins,
                Secs = origin.Secs
            };
        }
    }

    /// <summary>
    /// Holds the Common, Epic and Legendary int lists of LevelingConfigData as separate
    /// ListProxyInt32 fields.
    /// </summary>
    [Serializable]
    public sealed class LevelingConfigDataProxy {
        public bool NotNull;
        public ListProxyInt32 Common;
        public ListProxyInt32 Epic;
        public ListProxyInt32 Legendary;

        public static bool IsNull(LevelingConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// Each list is copied element by element through SerializationUtility.Convert with an
        /// identity selector. Nothing here ties the three lengths together.
        /// </summary>
        public static implicit operator LevelingConfigData(LevelingConfigDataProxy proxy) {
            if (LevelingConfigDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new LevelingConfigData {
                Common = SerializationUtility.Convert(
                    proxy.Common,
                    (int a) => a
                ),
                Epic = SerializationUtility.Convert(
                    proxy.Epic,
                    (int a) => a
                ),
                Legendary = SerializationUtility.Convert(
                    proxy.Legendary,
                    (int a) => a
                )
            };
        }

        /// <summary>
        /// In this direction Convert returns the list proxy directly instead of writing through
        /// ref, so the whole proxy fits in one object initializer.
        /// </summary>
        public static implicit operator LevelingConfigDataProxy(LevelingConfigData origin) {
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new LevelingConfigDataProxy {
                NotNull = true,
                Common = SerializationUtility.Convert(
                    origin.Common,
                    (int a) => a
                ),
                Epic = SerializationUtility.Convert(
                    origin.Epic,
                    (int a) => a
                ),
                Legendary = SerializationUtility.Convert(
                    origin.Legendary,
                    (int a) => a
                )
            };
        }
    }

    /// <summary>
    /// Flat copy of a currency bundle's id, price and grant; none of the five fields needs a
    /// conversion.
    /// </summary>
    [Serializable]
    public sealed class CurrencyBundleDataProxy {
        public bool NotNull;
        public string Id;
        public ShopCurrency PriceCurrency;
        public int PriceAmount;
        public ShopCurrency GrantCurrency;
        public int GrantAmount;

        public static bool IsNull(CurrencyBundleDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy gives null, not a bundle with zero amounts.
        /// </summary>
        public static implicit operator CurrencyBundleData(CurrencyBundleDataProxy proxy) {
            if (CurrencyBundleDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new CurrencyBundleData {
                Id = proxy.Id,
                PriceCurrency = proxy.PriceCurrency,
                PriceAmount = proxy.PriceAmount,
                GrantCurrency = proxy.GrantCurrency,
                GrantAmount = proxy.GrantAmount
            };
        }

        public static implicit operator CurrencyBundleDataProxy(CurrencyBundleData origin) {
            // A null origin gives a null proxy; a non-null origin with a null Id still gives a
            // flagged proxy, because the flag tracks only the object itself.
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new CurrencyBundleDataProxy {
                NotNull = true,
                Id = origin.Id,
                PriceCurrency = origin.PriceCurrency,
                PriceAmount = origin.PriceAmount,
                GrantCurrency = origin.GrantCurrency,
                GrantAmount = origin.GrantAmount
            };
        }
    }

    /// <summary>
    /// Flat copy of Id, Visual and Rarity. A flagged proxy may still hold null strings, since
    /// NotNull covers the whole object and not its fields.
    /// </summary>
    [Serializable]
    public sealed class ChestConfigDataProxy {
        public bool NotNull;
        public string Id;
        public string Visual;
        public Rarity Rarity;

        public static bool IsNull(ChestConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy gives null; otherwise the three fields are copied unchanged.
        /// </summary>
        public static implicit operator ChestConfigData(ChestConfigDataProxy proxy) {
            if (ChestConfigDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new ChestConfigData {
                Id = proxy.Id,
                Visual = proxy.Visual,
                Rarity = proxy.Rarity
            };
        }

        /// <summary>
        /// Flags the proxy so that IsNull later treats it as present, whatever its field values.
        /// </summary>
        public static implicit operator ChestConfigDataProxy(ChestConfigData origin) {
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new ChestConfigDataProxy {
                NotNull = true,
                Id = origin.Id,
                Visual = origin.Visual,
                Rarity = origin.Rarity
            };
        }
    }

    /// <summary>
    /// TokenChestPrice, keyed by string with int values, is stored as TokenChestPriceKeys plus
    /// TokenChestPriceValues, which are only handled together.
    /// </summary>
    [Serializable]
    public sealed class ChestPricesConfigDataProxy {
        public bool NotNull;
        public ListProxyString TokenChestPriceKeys;
        public ListProxyInt32 TokenChestPriceValues;

        public static bool IsNull(ChestPricesConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// Rebuilds TokenChestPrice from the two lists with identity selectors, since both keys and
        /// values keep their types.
        /// </summary>
        public static implicit operator ChestPricesConfigData(ChestPricesConfigDataProxy proxy) {
            if (ChestPricesConfigDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new ChestPricesConfigData {
                TokenChestPrice = SerializationUtility.Convert(
                    proxy.TokenChestPriceKeys,
                    proxy.TokenChestPriceValues,
                    (string key) => key,
                    (int value) => value
                )
            };
        }

        public static implicit operator ChestPricesConfigDataProxy(ChestPricesConfigData origin) {
            if (Equals(origin, null))
            {
                return null;
            }
            
            // Created first for the same reason as in MineConfigDataProxy: the Convert call below
            // writes two of its fields through ref.
            var proxy = new ChestPricesConfigDataProxy {
                NotNull = true
            };
            
            SerializationUtility.Convert(
                origin.TokenChestPrice,
                (string k) => k,
                (int v) => v,
                ref proxy.TokenChestPriceKeys,
                ref proxy.TokenChestPriceValues
            );
            
            return proxy;
        }
    }

    /// <summary>
    /// Reward is a nested proxy, and assigning it in either direction runs
    /// LeagueRewardConfigDataProxy's operators.
    /// </summary>
    [Serializable]
    public sealed class LeagueConfigDataProxy {
        public bool NotNull;
        public string Id;
        public int League;
        public string Icon;
        public string Term;
        public int Stars;
        public LeagueRewardConfigDataProxy Reward;

        public static bool IsNull(LeagueConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// Assigning Reward converts it, so an absent reward proxy arrives as
        /// default(LeagueRewardConfigData) rather than null.
        /// </summary>
        public static implicit operator LeagueConfigData(LeagueConfigDataProxy proxy) {
            if (LeagueConfigDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new LeagueConfigData {
                Id = proxy.Id,
                League = proxy.League,
                Icon = proxy.Icon,
                Term = proxy.Term,
                Stars = proxy.Stars,
                Reward = proxy.Reward
            };
        }

        public static implicit operator LeagueConfigDataProxy(LeagueConfigData origin) {
            // A null league gives a null proxy. A non-null league whose Reward equals the default
            // gets a proxy with a null Reward.
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new LeagueConfigDataProxy {
                NotNull = true,
                Id = origin.Id,
                League = origin.League,
                Icon = origin.Icon,
                Term = origin.Term,
                Stars = origin.Stars,
                Reward = origin.Reward
            };
        }
    }

    /// <summary>
    /// Follows the same default-based rule as CardAmountDataProxy for the Gold, Fame and Flasks of
    /// a league reward.
    /// </summary>
    [Serializable]
    public sealed class LeagueRewardConfigDataProxy {
        public bool NotNull;
        public int Gold;
        public int Fame;
        public int Flasks;

        public static bool IsNull(LeagueRewardConfigDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy becomes default(LeagueRewardConfigData), the value the reverse operator
        /// maps to null.
        /// </summary>
        public static implicit operator LeagueRewardConfigData(LeagueRewardConfigDataProxy proxy) {
            if (LeagueRewardConfigDataProxy.IsNull(proxy)) {
                return default(LeagueRewardConfigData);
            }
            
            
            return new LeagueRewardConfigData {
                Gold = proxy.Gold,
                Fame = proxy.Fame,
                Flasks = proxy.Flasks
            };
        }

        public static implicit operator LeagueRewardConfigDataProxy(LeagueRewardConfigData origin) {
            // A reward equal to the default is dropped to a null proxy, so a null Reward field on
            // a league proxy means a default reward.
            if (Equals(origin, default(LeagueRewardConfigData)))
            {
                return null;
            }
            
            return new LeagueRewardConfigDataProxy {
                NotNull = true,
                Gold = origin.Gold,
                Fame = origin.Fame,
                Flasks = origin.Flasks
            };
        }
    }

    /// <summary>
    /// Top of the mission tree: Normal, Medium and Hard each hold a MissionStageDataProxy, and
    /// Comics is a SeializableNullableInt32.
    /// </summary>
    [Serializable]
    public sealed class MissionDataProxy {
        public bool NotNull;
        public string Id;
        public SeializableNullableInt32 Comics;
        public string SceneName;
        public string BattleField;
        public string MusicTheme;
        public string TutorialPlayerDeckOverrideDeck;
        public string TutorialPlayerDeckOverrideStage;
        public string EnemyHero;
        public MissionStageDataProxy Normal;
        public MissionStageDataProxy Medium;
        public MissionStageDataProxy Hard;

        public static bool IsNull(MissionDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// Assigning Normal, Medium and Hard invokes MissionStageDataProxy's operator, which in
        /// turn converts each stage's nested proxies, so one conversion walks the whole mission.
        /// Any stage proxy with NotNull false arrives as null.
        /// </summary>
        public static implicit operator MissionData(MissionDataProxy proxy) {
            if (MissionDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new MissionData {
                Id = proxy.Id,
                Comics = proxy.Comics,
                SceneName = proxy.SceneName,
                BattleField = proxy.BattleField,
                MusicTheme = proxy.MusicTheme,
                TutorialPlayerDeckOverrideDeck = proxy.TutorialPlayerDeckOverrideDeck,
                TutorialPlayerDeckOverrideStage = proxy.TutorialPlayerDeckOverrideStage,
                EnemyHero = proxy.EnemyHero,
                Normal = proxy.Normal,
                Medium = proxy.Medium,
                Hard = proxy.Hard
            };
        }

        public static implicit operator MissionDataProxy(MissionData origin) {
            // For example, a mission whose Hard stage is null yields a proxy whose Hard is null,
            // and that converts back to a null stage.
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new MissionDataProxy {
                NotNull = true,
                Id = origin.Id,
                Comics = origin.Comics,
                SceneName = origin.SceneName,
                BattleField = origin.BattleField,
                MusicTheme = origin.MusicTheme,
                TutorialPlayerDeckOverrideDeck = origin.TutorialPlayerDeckOverrideDeck,
                TutorialPlayerDeckOverrideStage = origin.TutorialPlayerDeckOverrideStage,
                EnemyHero = origin.EnemyHero,
                Normal = origin.Normal,
                Medium = origin.Medium,
                Hard = origin.Hard
            };
        }
    }

    /// <summary>
    /// Three SeializableNullableCardPresetCategory fields, copied directly in both directions.
    /// </summary>
    [Serializable]
    public sealed class MissionStageDeckGenerationDataProxy {
        public bool NotNull;
        public SeializableNullableCardPresetCategory Units;
        public SeializableNullableCardPresetCategory Supports;
        public SeializableNullableCardPresetCategory All;

        public static bool IsNull(MissionStageDeckGenerationDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy gives null, so a stage with no deck-generation settings gets a null
        /// GenerateDeck.
        /// </summary>
        public static implicit operator MissionStageDeckGenerationData(MissionStageDeckGenerationDataProxy proxy) {
            if (MissionStageDeckGenerationDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new MissionStageDeckGenerationData {
                Units = proxy.Units,
                Supports = proxy.Supports,
                All = proxy.All
            };
        }

        public static implicit operator MissionStageDeckGenerationDataProxy(MissionStageDeckGenerationData origin) {
            // A null origin gives a null proxy, which MissionStageDataProxy stores as its
            // GenerateDeck.
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new MissionStageDeckGenerationDataProxy {
                NotNull = true,
                Units = origin.Units,
                Supports = origin.Supports,
                All = origin.All
            };
        }
    }

    /// <summary>
    /// The largest proxy here. It holds two string-to-int bonus collections as key/value list
    /// pairs, a string list of Challenges, and four nested proxies: GenerateDeck, Reward,
    /// FakeReward and SwipeCooldown.
    /// </summary>
    [Serializable]
    public sealed class MissionStageDataProxy {
        public bool NotNull;
        public string Deck;
        public int DeckLevelUnits;
        public int DeckLevelSupports;
        public ListProxyString DeckLevelBonusKeys;
        public ListProxyInt32 DeckLevelBonusValues;
        public MissionStageDeckGenerationDataProxy GenerateDeck;
        public string PlayerDeck;
        public int PlayerDeckLevelUnits;
        public int PlayerDeckLevelSupports;
        public ListProxyString PlayerDeckLevelBonusKeys;
        public ListProxyInt32 PlayerDeckLevelBonusValues;
        public int Cost;
        public MissionRewardDataProxy Reward;
        public MissionRewardDataProxy FakeReward;
        public ListProxyString Challenges;
        public SwipeCooldownsDataProxy SwipeCooldown;

        public static bool IsNull(MissionStageDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// Nested fields convert through their own operators. Both bonus collections use the same
        /// key/value Convert as ChestPricesConfigDataProxy, while Challenges goes through
        /// ConvertArray instead.
        /// </summary>
        public static implicit operator MissionStageData(MissionStageDataProxy proxy) {
            if (MissionStageDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new MissionStageData {
                Deck = proxy.Deck,
                DeckLevelUnits = proxy.DeckLevelUnits,
                DeckLevelSupports = proxy.DeckLevelSupports,
                DeckLevelBonus = SerializationUtility.Convert(
                    proxy.DeckLevelBonusKeys,
                    proxy.DeckLevelBonusValues,
                    (string key) => key,
                    (int value) => value
                ),
                GenerateDeck = proxy.GenerateDeck,
                PlayerDeck = proxy.PlayerDeck,
                PlayerDeckLevelUnits = proxy.PlayerDeckLevelUnits,
                PlayerDeckLevelSupports = proxy.PlayerDeckLevelSupports,
                PlayerDeckLevelBonus = SerializationUtility.Convert(
                    proxy.PlayerDeckLevelBonusKeys,
                    proxy.PlayerDeckLevelBonusValues,
                    (string key) => key,
                    (int value) => value
                ),
                Cost = proxy.Cost,
                Reward = proxy.Reward,
                FakeReward = proxy.FakeReward,
                Challenges = SerializationUtility.ConvertArray(
                    proxy.Challenges,
                    (string a) => a
                ),
                SwipeCooldown = proxy.SwipeCooldown
            };
        }

        public static implicit operator MissionStageDataProxy(MissionStageData origin) {
            if (Equals(origin, null))
            {
                return null;
            }
            
            // Built step by step because both bonus conversions write proxy fields through ref.
            // The plain assignments may be reordered, but the proxy must exist before either
            // Convert call.
            var proxy = new MissionStageDataProxy {
                NotNull = true
            };
            
            proxy.Deck = origin.Deck;
            proxy.DeckLevelUnits = origin.DeckLevelUnits;
            proxy.DeckLevelSupports = origin.DeckLevelSupports;
            // Writes DeckLevelBonusKeys and DeckLevelBonusValues together from
            // origin.DeckLevelBonus.
            SerializationUtility.Convert(
                origin.DeckLevelBonus,
                (string k) => k,
                (int v) => v,
                ref proxy.DeckLevelBonusKeys,
                ref proxy.DeckLevelBonusValues
            );
            
            // This assignment runs MissionStageDeckGenerationDataProxy's operator, so a null
            // GenerateDeck becomes a null proxy.
            proxy.GenerateDeck = origin.GenerateDeck;
            proxy.PlayerDeck = origin.PlayerDeck;
            proxy.PlayerDeckLevelUnits = origin.PlayerDeckLevelUnits;
            proxy.PlayerDeckLevelSupports = origin.PlayerDeckLevelSupports;
            // Writes PlayerDeckLevelBonusKeys and PlayerDeckLevelBonusValues together from
            // origin.PlayerDeckLevelBonus.
            SerializationUtility.Convert(
                origin.PlayerDeckLevelBonus,
                (string k) => k,
                (int v) => v,
                ref proxy.PlayerDeckLevelBonusKeys,
                ref proxy.PlayerDeckLevelBonusValues
            );
            
            proxy.Cost = origin.Cost;
            // Reward and FakeReward convert separately, so one MissionRewardData object used for
            // both yields two distinct proxies.
            proxy.Reward = origin.Reward;
            proxy.FakeReward = origin.FakeReward;
            // ConvertArray takes the source and one element selector; strings pass through
            // unchanged.
            proxy.Challenges = SerializationUtility.ConvertArray(
                origin.Challenges,
                (string a) => a
            );
            
            // Converted through SwipeCooldownsDataProxy's operator; a null value gives a null
            // proxy.
            proxy.SwipeCooldown = origin.SwipeCooldown;
            
            return proxy;
        }
    }

    /// <summary>
    /// Copies the Initial and Turn ints directly, with the same null-flag handling as
    /// MineLevelDataProxy.
    /// </summary>
    [Serializable]
    public sealed class SwipeCooldownsDataProxy {
        public bool NotNull;
        public int Initial;
        public int Turn;

        public static bool IsNull(SwipeCooldownsDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent proxy gives null rather than cooldowns of zero.
        /// </summary>
        public static implicit operator SwipeCooldownsData(SwipeCooldownsDataProxy proxy) {
            if (SwipeCooldownsDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new SwipeCooldownsData {
                Initial = proxy.Initial,
                Turn = proxy.Turn
            };
        }

        public static implicit operator SwipeCooldownsDataProxy(SwipeCooldownsData origin) {
            // A null origin gives a null proxy, which converts back to null on the stage.
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new SwipeCooldownsDataProxy {
                NotNull = true,
                Initial = origin.Initial,
                Turn = origin.Turn
            };
        }
    }

    /// <summary>
    /// Chests is a string list stored through ConvertArray in both directions; the five int fields
    /// are copied directly.
    /// </summary>
    [Serializable]
    public sealed class MissionRewardDataProxy {
        public bool NotNull;
        public int Gold;
        public int Fame;
        public int Strix;
        public int Flasks;
        public ListProxyString Chests;
        public int Experience;

        public static bool IsNull(MissionRewardDataProxy proxy) {
            return proxy == null || !proxy.NotNull;
        }

        /// <summary>
        /// An absent reward proxy gives null, not an empty reward. Chests is rebuilt with an
        /// identity selector.
        /// </summary>
        public static implicit operator MissionRewardData(MissionRewardDataProxy proxy) {
            if (MissionRewardDataProxy.IsNull(proxy)) {
                return null;
            }
            
            
            return new MissionRewardData {
                Gold = proxy.Gold,
                Fame = proxy.Fame,
                Strix = proxy.Strix,
                Flasks = proxy.Flasks,
                Chests = SerializationUtility.ConvertArray(
                    proxy.Chests,
                    (string a) => a
                ),
                Experience = proxy.Experience
            };
        }

        public static implicit operator MissionRewardDataProxy(MissionRewardData origin) {
            // A null reward gives a null proxy. Because Reward and FakeReward convert separately,
            // each can be absent on its own.
            if (Equals(origin, null))
            {
                return null;
            }
            
            return new MissionRewardDataProxy {
                NotNull = true,
                Gold = origin.Gold,
                Fame = origin.Fame,
                Strix = origin.Strix,
                Flasks = origin.Flasks,
                Chests = SerializationUtility.ConvertArray(
                    origin.Chests,
                    (string a) => a
                ),
                Experience = origin.Experience
            };
        }
    }
}
