/*
 * Plain data classes mirror JSON that PlayFab stores in user data records or returns from server
 * calls, and the Extensions class reads typed values out of PlayFab's dictionaries. Get<T> is the
 * shared path for JSON records: it finds a key, skips missing or empty values, and hands the text
 * to Unity's JsonUtility. The string-dictionary readers (GetBool, GetInt, GetFloat) never throw on
 * bad text and fall back to false or 0. Set writes values in the invariant culture so GetFloat can
 * read them back. Item instances become CardState or ChestState, and wire trophies convert
 * implicitly to the save-load TrophyState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PlayFab;
using PlayFab.ClientModels;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Extensions;
using Terminus.Game.SaveLoad;
using UnityEngine;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// Read by GetClientData from the "PlayerData" record through JsonUtility, so each field name
    /// must match its JSON key exactly, and fields missing from the JSON keep the values the
    /// constructor leaves.
    /// </summary>
    [Serializable]
    public sealed class ClientData
    {
        public int Tutorial;
        public int Comics;
        public List<string> KnownCards;
        public int Final;
        public bool LeaguePending;
        public int LeagueStarsPending;
        public bool IsCardsCollectionTutorialShown;
        public bool IsCardsUpgradeTutorialShown;
        
        public ClientData()
        {
                
        }
    }

    /// <summary>
    /// Wraps the experience list because JsonUtility only parses a JSON object at the top level.
    /// GetCardsExperienceServerData unwraps it and returns null when the "CardsExperience" record
    /// is absent.
    /// </summary>
    public sealed class CardsExperienceServerData
    {
        public List<ExperienceData> Experience;

        public CardsExperienceServerData()
        {
        }
    }
    
    /// <summary>
    /// Shares the "PlayerData" key with ClientData, so the dictionary passed to GetServerData or
    /// GetClientData decides which shape is read.
    /// </summary>
    [Serializable]
    public sealed class ServerData
    {
        public string PlayerId;
        public string PlayerPortrait;
        public int League;
        public int PlayerLeagueStars;
        
        public int PlayerLevel;
        public int PlayerExperience;        
        
        public List<string> UnitsDeck;
        public List<string> CardsDeck;
        public List<string> Duplicates;
        public List<MissionState> Missions;
        public List<MissionChestData> MissionChests;
        public List<ExperienceData> Experience;
        
        public EventState Tavern;
        public EventState Market;
        public EventState Alchemist;
        
        /// <summary>
        /// The reset and chest times are kept as raw strings here and are not parsed in this class.
        /// </summary>
        public string NextEventsReset;
        public string LastMineReset;
        public string NextDailyChest;
        
        public PvpOpponentData[] Opponents;

        public int GoldCollected;
        
        public int CurrentMineLevel;
        public int CurrentMineRateLevel;

        public List<QuestState> Quests;
        public string TokensChestTechnicalName;
        public int DailyChestsOpened;
        public string NextDailyQuest;

        public bool PvpTutorialShown;
        public int LoginRewardReceived;
        
        public bool ValidUser;

        public ServerData()
        {
                
        }
    }

    [Serializable]
    public sealed class PlayerMissionsData
    {
        public List<MissionState> Missions;
        public List<MissionChestData> MissionChests;

        public PlayerMissionsData()
        {

        }
    }

    [Serializable]
    public sealed class ServerDataMissionChests
    {
        public List<MissionChestData> MissionChests;
    }

    [Serializable]
    public sealed class EventState
    {
        public int TakenRewards;
        public TrophyState[] Rewards;

        public EventState()
        {
                
        }
    }

    /// <summary>
    /// This is the wire form of a reward. It has the same name as Game.SaveLoad.TrophyState, which
    /// is why the conversion below names the target type in full.
    /// </summary>
    [Serializable]
    public sealed class TrophyState
    {
        public string Type;
        public string Id;
        public string TechnicalName;
        public bool IsDuplicate;
        
        public string CurrencyCode;
        public int CurrencyAmount;
        
        /// <summary>
        /// A null trophy converts to null rather than to an empty state.
        /// </summary>
        public static implicit operator Game.SaveLoad.TrophyState(TrophyState s)
        {
            if (s == null)
                return null;
            
            // Enum.TryParse is case-sensitive here, and it leaves the zero value of the enum when
            // parsing fails. For example, an unknown Type such as "X" or a null CurrencyCode gives
            // the default TrophyType or ShopCurrency instead of throwing.
            Enum.TryParse(s.Type, out TrophyType type);
            Enum.TryParse(s.CurrencyCode, out ShopCurrency currency);
            
            return new Game.SaveLoad.TrophyState(type, s.Id, s.TechnicalName, s.IsDuplicate, 
                currency, s.CurrencyAmount);
        }
    }

    [Serializable]
    public sealed class OpenChestArgs
    {
        public string Id;
    }

    [Serializable]
    public sealed class OpenChestResult
    {
        public string Chest;
        public TrophyState[] Trophies;
    }

    [Serializable]
    public sealed class OpenTokensChestResult
    {
        public string NextChestTechnicalName;
        public OpenChestResult Rewards;
    }

    /// <summary>
    /// Id is matched against ItemInstanceId in GetCardState, so experience is tracked per card
    /// instance, not per card kind.
    /// </summary>
    [Serializable]
    public sealed class ExperienceData
    {
        public string Id;
        public int Level;
        public int Experience;
    }
    
    [Serializable]
    public sealed class CheckEventBuildingResult
    {
        public bool IsUpdated;
        public DateTime NextUpdate;
        public TrophyState[] Rewards;
    }

    [Serializable]
    public sealed class PvpStartMatchResult
    {
        public string MatchId;
        public PvpOpponentData[] Opponents;
        public string ChestTechnicalName;
    }

    [Serializable]
    public sealed class PveStartMissionResult
    {
        public string ChestTechnicalName;
    }

    [Serializable]
    public sealed class PvpOpponentData
    {
        public string Id;
        public string Nickname;
        public string Portrait;
        public int DeckPower;
        public int PvpPoints;
        public PvpOpponentCardData[] Deck;
    }

    [Serializable]
    public sealed class PvpOpponentCardData
    {
        public string Id;
        public string TechnicalName;
        public int Level;
    }
    
    /// <summary>
    /// Parsed only by field name, so renaming any of these fields stops JsonUtility from filling
    /// it.
    /// </summary>
    [Serializable]
    public sealed class MissionChestData
    {
        public string m;
        public string nc;
        public string mc;
        public string hc;
    }

    [Serializable]
    public sealed class PveBattleFinishedResponseData
    {
        public string NextChest;
        public ChestState Chest;
    }

    [Serializable]
    public sealed class MenhirCardsGrantedResponseData
    {
        public TrophyState[] Trophies;
    }

    public sealed class ShopPurchaseResponseData
    {
        public TrophyState[] Trophies;
    }

    [Serializable]
    public sealed class CurrencyState
    {
        public CardExpCurrencyCode Code;
        public int Count;
    }

    public static class Extensions
    {
        /// <summary>
        /// A plain numeric cast that depends on both enums sharing values member for member. A
        /// value with no match gives an unnamed enum value rather than an error. ToCategory
        /// reverses it exactly.
        /// </summary>
        public static CardExpCurrencyCode ToCurrencyCode(this CardPresetCategory category)
        {
            return (CardExpCurrencyCode)category;
        }
        
        public static CardPresetCategory ToCategory(this CardExpCurrencyCode currencyCode)
        {
            return (CardPresetCategory)currencyCode;
        }

        public static int GetStatistic(this List<StatisticValue> statisticValues, string statisticName)
        {
            // Find takes the first entry with a matching name. A missing statistic reads as 0, but
            // a null list throws because Find is called on it.
            return statisticValues.Find(s => s.StatisticName == statisticName)?.Value ?? 0;
        }

        /// <summary>
        /// The key is turned into text with ToString, so an enum key looks up its member name. A
        /// null dictionary, or any text that bool.TryParse rejects, reads as false; "true" in any
        /// letter case reads as true.
        /// </summary>
        public static bool GetBool<T>(this IDictionary<string, string> dictionary, T key)
        {
            return dictionary != null && 
                   bool.TryParse(dictionary.GetValueOrDefault(key.ToString()), out var result) && result;
        }

        public static ClientData GetClientData(this IDictionary<string, UserDataRecord> dictionary)
        {
            return dictionary.Get<ClientData>("PlayerData");
        }

        public static ServerData GetServerData(this IDictionary<string, UserDataRecord> dictionary)
        {
            return dictionary.Get<ServerData>("PlayerData");
        }
        
        public static List<ExperienceData> GetCardsExperienceServerData(this IDictionary<string, UserDataRecord> dictionary)
        {
            return dictionary.Get<CardsExperienceServerData>("CardsExperience")?.Experience;
        }

        public static ShopState GetShopData(this IDictionary<string, UserDataRecord> dictionary)
        {
            return dictionary.Get<ShopState>("Shop");
        }
        
        public static PlayerMissionsData GetPlayerMissionsData(this IDictionary<string, UserDataRecord> dictionary)
        {
            return dictionary.Get<PlayerMissionsData>("Missions");
        }

        /// <summary>
        /// Returns a new dictionary so callers can change it without touching the parsed record
        /// object.
        /// </summary>
        public static Dictionary<string, string> GetMissionChestsData(this IDictionary<string, UserDataRecord> dictionary)
        {
            return new Dictionary<string, string>(dictionary.Get<DictionaryStringString>("MissionChests"));
        }

        /// <summary>
        /// Without a key, the type name is used, so Get&lt;ShopState&gt;() reads the "ShopState"
        /// record. A missing key, a null record or an empty value gives default(T), which is null
        /// for these classes.
        /// </summary>
        public static T Get<T>(this IDictionary<string, UserDataRecord> dictionary, string key = null)
        {
            key ??= typeof(T).Name;
            
            if (!dictionary.TryGetValue(key, out var record))
                return default;

            var json = record?.Value;
            
            if (json.IsNullOrEmpty()) 
                return default;

            return JsonUtility.FromJson<T>(json);
        }
        
        /// <summary>
        /// Experience is looked up by instance id. With no list or no entry, the card starts at
        /// level 1 with 0 experience. IsNew checks the template ItemId, so every copy of a known
        /// card counts as seen. The known list must not be null.
        /// </summary>
        public static CardState GetCardState(this ItemInstance i, List<ExperienceData> experience, List<string> known)
        {
            var cardData = experience?.Find(e => e.Id == i.ItemInstanceId)  ?? new ExperienceData{Level = 1, Experience = 0};
            return new CardState()
            {
                Id = i.ItemInstanceId,
                TechnicalName = i.ItemId,
                Experience = cardData.Experience,
                Level = cardData.Level,
                IsNew = !known.Contains(i.ItemId)
            };
        }
        
        public static ChestState GetChestState(this ItemInstance i)
        {
            return new ChestState()
            {
                Id = i.ItemInstanceId,
                TechnicalName = i.ItemId,
            };
        }

        /// <summary>
        /// Reads one card's experience stored as JSON under "ExperienceData" in a string
        /// dictionary, and gives null when the dictionary or the value is missing.
        /// </summary>
        public static ExperienceData GetCardData(this IDictionary<string, string> dictionary)
        {
            if (dictionary == null)
                return null;
            var json = dictionary.GetValueOrDefault("ExperienceData");
            if (!json.IsNullOrEmpty())
                return JsonUtility.FromJson<ExperienceData>(json);
            return null;
        }

        public static int GetInt<T>(this IDictionary<string, UserDataRecord> dictionary, T key)
        {   
            // A missing key gives 0, and text that int.TryParse rejects also gives 0, because
            // TryParse sets its output to 0 on failure.
            if (!dictionary.TryGetValue(key.ToString(), out var record))
                return 0;
            
            int.TryParse(record.Value, out var result);
            return result;
        }

        public static int GetInt<T>(this IDictionary<string, string> dictionary, T key)
        {            
            int result = 0;
                
            if (dictionary == null)
                return result;
            
            // Same rules as the record version: a null dictionary or text that is not an int reads
            // as 0.
            int.TryParse(dictionary.GetValueOrDefault(key.ToString()), out result);
            return result;
        }
        
        public static float GetFloat<T>(this IDictionary<string, string> dictionary, T key)
        {            
            float result = 0;

            if (dictionary == null) 
                    return result;
            
            // Stored values use a decimal point whatever the device's region.
            float.TryParse(dictionary.GetValueOrDefault(key.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
            // Unparseable text reads as 0, for the same reason as GetInt.
            return result;
        }
        
        public static CurrencyValue Get(this IDictionary<string, uint> dictionary, ShopCurrency currency)
        {
            // Looks up the currency by its enum member name. A currency the dictionary lacks
            // becomes a CurrencyValue of 0.
            var value = dictionary.GetValueOrDefault(currency.ToString(), 0u);
            return new CurrencyValue(currency, (int)value);
        }

        /// <summary>
        /// Evaluated lazily, so nothing runs until the result is enumerated. Keys that are not
        /// ShopCurrency names are skipped, though a numeric key such as "1" still parses as a
        /// member value.
        /// </summary>
        public static IEnumerable<CurrencyValue> GetAll(this IDictionary<string, uint> dictionary)
        {
            foreach (var p in dictionary)
            {
                if (Enum.TryParse(p.Key, out ShopCurrency currency))
                    yield return new CurrencyValue(currency, (int)p.Value);
            }
        }

        /// <summary>
        /// Overwrites any existing key and returns the same dictionary, so calls can be chained.
        /// Numbers are written with a decimal point, as GetFloat reads them.
        /// </summary>
        public static Dictionary<string, string> Set<T>(this Dictionary<string, string> dictionary, string key, T value)
        {
            // Convert.ToString with the invariant culture writes 1.5f as "1.5" and true as "True",
            // which GetFloat and GetBool read back. A null value is stored as an empty string.
            dictionary[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            return dictionary;
        }
    }

    public class LowVersionException : Exception
    {
    }

    public class MaintenanceException : Exception
    {
        public TimeSpan End { get; }
        
        public MaintenanceException(TimeSpan end)
        {
            this.End = end;
        }
    }

    public class CheckMaintenanceResult
    {
        public long MaintenanceEnd { get; set; }
        public bool IsMaintenance { get; set; }
    }
}
