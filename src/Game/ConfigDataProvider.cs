/*
 * Parses the game's JSON configs into static fields and serves them whole or by id. Every getter
 * goes through Loaded, which reparses all configs together while the dirty flag is set; the flag
 * starts set, and SetDataIsDirty sets it again. Arrays keyed by id become dictionaries, so a
 * lookup by an unknown id returns null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Game
{
	/// <summary>
	/// Serves the game's configs. Each is parsed from the text that PlayFabLogic caches in
	/// PlayerPrefs under its title-data key or, where the cache has none, from the file shipped
	/// as Resources/Configs/&lt;key&gt;.
	/// </summary>
	public static class ConfigDataProvider
	{
		/// <summary>
		/// Each key names both the PlayerPrefs entry and the file under Resources/Configs, so the
		/// two sources must use the same name.
		/// </summary>
		public const string GeneralKey = "General";
		public const string GameStartKey = "GameStart";
		public const string LeaguesKey = "Leagues";
		public const string MissionsKey = "Missions";
		public const string MissionsSequenceKey = "MissionsSequence";
		public const string QuestsKey = "Quests";
		public const string PvpTiersKey = "PvpTiers";
		public const string CardsKey = "Cards";
		public const string ClassesKey = "Classes";
		public const string AbilitiesKey = "Abilities";

		/// <summary>
		/// Starts true, so the first read of any config triggers a full parse.
		/// </summary>
		private static bool _isDirty = true;
		/// <summary>
		/// When false, Parse skips PlayerPrefs and reads only the shipped files.
		/// </summary>
		private static bool _useCache = true;
		private static GeneralConfigData _general;
		private static GameStartData _gameStart;
		private static LeagueConfigData[] _leagues;
		private static Dictionary<string, MissionData> _missions;
		private static MissionsSequenceData _missionsSequence;
		private static QuestsConfigData _quests;
		private static PvpTierConfigData[] _pvpTiers;
		private static Dictionary<string, CardPreset> _cards;
		private static Dictionary<string, ClassPreset> _classes;
		private static Dictionary<string, Ability> _abilities;

		public static GeneralConfigData General => Loaded(ref _general);
		public static GameStartData GameStart => Loaded(ref _gameStart);
		public static QuestsConfigData Quests => Loaded(ref _quests);
		public static PvpTierConfigData[] PvpTiers => Loaded(ref _pvpTiers);

		/// <summary>
		/// The cached texts changed: every config is parsed again on the next load or read.
		/// </summary>
		public static void SetDataIsDirty()
		{
			_isDirty = true;
		}

		/// <summary>
		/// Parses every config if they are dirty; needCachePatch lets the PlayerPrefs cache
		/// override the shipped files.
		/// </summary>
		public static IEnumerator LoadAllConfigDataCoroutine(bool needCachePatch)
		{
			// Stored even when nothing is reparsed, so if the configs are already clean it only
			// takes effect on the next full load.
			_useCache = needCachePatch;
			if (_isDirty)
			{
				LoadAll();
			}
			yield break;
		}

		public static LeagueConfigData GetLeague(int league)
		{
			// Returns null when no entry has that league number; the array itself is never null,
			// because LoadAll falls back to an empty one.
			return Loaded(ref _leagues).FirstOrDefault(l => l.League == league);
		}

		public static MissionData GetMissionData(string missionId)
		{
			return Loaded(ref _missions).TryGetValue(missionId, out var mission) ? mission : null;
		}

		public static MissionsSequenceData GetMissionsSequenceData()
		{
			return Loaded(ref _missionsSequence);
		}

		public static int GetMissionSuppliesPrice(string missionId, MissionDifficulty difficulty)
		{
			// Relies on the mission existing: GetMissionData returns null for an unknown id, and
			// the chained call then fails.
			return GetMissionData(missionId).GetStageData(difficulty).Cost;
		}

		public static string GetComicsSceneName(int? comics)
		{
			// Example: with a format of "Comics{0}", the number 3 gives "Comics3"; a null number
			// leaves the slot empty.
			return string.Format(General.ComicsSceneNameFormat, comics);
		}

		private static T Find<T>(Dictionary<string, T> configs, string id) where T : class
		{
			return id != null && configs.TryGetValue(id, out var config) ? config : null;
		}

		public static CardPreset GetCardPreset(string techName)
		{
			return Find(Loaded(ref _cards), techName);
		}

		/// <summary>
		/// Unlike IsUnit, this and GetRarity read the preset without a null check, so an unknown
		/// name fails.
		/// </summary>
		public static CardPresetCategory GetCategory(string technicalName) => GetCardPreset(technicalName).Category;

		public static Rarity GetRarity(string technicalName) => GetCardPreset(technicalName).Rarity;

		public static bool IsUnit(string technicalName) => GetCardPreset(technicalName)?.Type == CardPresetType.Unit;

		/// <summary>
		/// Null when the card has no tags.
		/// </summary>
		public static IEnumerable<string> GetTags(string technicalName) => GetCardPreset(technicalName)?.Tags;

		public static ClassPreset GetClassPreset(string id)
		{
			return Find(Loaded(ref _classes), id);
		}

		/// <summary>
		/// The configured ability itself, shared: AbilityManager hands out clones of it.
		/// </summary>
		public static Ability GetAbility(string id)
		{
			return Find(Loaded(ref _abilities), id);
		}

		private static T Loaded<T>(ref T config)
		{
			if (_isDirty)
			{
				LoadAll();
			}
			return config;
		}

		private static void LoadAll()
		{
			// The flag is cleared first. If a parse below throws, it stays cleared, and the
			// configs after the failing one keep their old values until SetDataIsDirty is called.
			_isDirty = false;
			_general = Parse<GeneralConfigData>(GeneralKey);
			_gameStart = Parse<GameStartData>(GameStartKey);
			_leagues = Parse<LeagueConfigData[]>(LeaguesKey) ?? new LeagueConfigData[0];
			_missions = ParseAll<MissionData>(MissionsKey, m => m.Id);
			_missionsSequence = Parse<MissionsSequenceData>(MissionsSequenceKey);
			_quests = Parse<QuestsConfigData>(QuestsKey);
			_pvpTiers = Parse<PvpTierConfigData[]>(PvpTiersKey);
			_cards = ParseAll<CardPreset>(CardsKey, c => c.TechName);
			_classes = ParseAll<ClassPreset>(ClassesKey, c => c.Id);
			_abilities = ParseAll<Ability>(AbilitiesKey, a => a.Id);
		}

		private static Dictionary<string, T> ParseAll<T>(string key, System.Func<T, string> id)
		{
			// ToDictionary throws on a duplicate or null id, which stops LoadAll partway through.
			return (Parse<T[]>(key) ?? new T[0]).ToDictionary(id);
		}

		private static T Parse<T>(string key)
		{
			// PlayerPrefs.GetString gives an empty string for an absent key. The check below
			// treats that like null and falls through to the shipped file.
			var text = _useCache ? PlayerPrefs.GetString(key) : null;
			if (text.IsNullOrEmpty())
			{
				text = Resources.Load<TextAsset>("Configs/" + key)?.text;
			}
			if (text.IsNullOrEmpty())
			{
				Debug.LogError($"[ConfigDataProvider] no config for key {key}");
				return default(T);
			}
			return Utility.JsonUtility.Parse<T>(text);
		}
	}
}
