/*
 * Tests that each config type converts to its proxy and back without losing data, including
 * dictionaries, nested lists, structs and nulls. AssertRoundTrip applies the explicit casts in
 * both directions and compares the JSON of the original with that of the result, so types without
 * value equality can still be compared. The last test pins down how null configs, proxies without
 * their NotNull flag, and default structs map across.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Core.CTO.Battle;
using Terminus.Core.CTO.Upgrades;
using Terminus.Core.UnitySerialization;
using Xunit;

namespace Terminus.Tests.Configs
{
	public class ConfigProxyTests
	{
		/// <summary>
		/// Fails if the forward cast gives null, then compares Json.NET serialisations, so values
		/// must match while object identity does not matter.
		/// </summary>
		private static void AssertRoundTrip<T, TProxy>(T origin, Func<T, TProxy> toProxy, Func<TProxy, T> fromProxy)
		{
			var proxy = toProxy(origin);
			Assert.NotNull(proxy);
			var back = fromProxy(proxy);
			Assert.Equal(JsonConvert.SerializeObject(origin), JsonConvert.SerializeObject(back));
		}

		[Fact]
		public void GeneralConfigRoundTripsWithDictionariesStructsAndNullables()
		{
			// Fills nested configs, int-keyed dictionaries, lists, arrays and HubTime values,
			// including 30.5 seconds, so each kind must survive both casts.
			var general = new GeneralConfigData
			{
				LevelingCharacters = new LevelingConfigData { Common = new List<int> { 1, 2 }, Epic = new List<int> { 3 }, Legendary = new List<int>() },
				MaxCards = new CardAmountData { Common = 5, Epic = 3, Legendary = 1 },
				Events = new[] { new EventSlotConfigData { Gold = 10, Fame = 2, EpicRate = 0.25f }, new EventSlotConfigData { Gold = 20 } },
				Mine = new MineConfigData
				{
					Levels = new Dictionary<int, MineLevelData> { { 1, new MineLevelData { Max = 100, Price = 0 } }, { 2, new MineLevelData { Max = 200, Price = 50 } } },
					RateLevels = new Dictionary<int, MineRateLevelData> { { 1, new MineRateLevelData { PerHour = 10, Price = 5 } } }
				},
				PlayerLeveling = new Dictionary<int, int> { { 1, 0 }, { 2, 100 }, { 3, 250 } },
				FinalVideoUrl = new[] { "a", "b" },
				SuppliesExchangeRate = new CurrencyExchangeRate { Lose = 1, Gain = 3 },
				DailyQuestRechargeTime = new HubTime { Hours = 24 },
				DailyQuestRechargeUpdateDelayTime = new HubTime { Mins = 0, Secs = 30.5f },
				ExpPerCard = new ExpPerCardRarityData { Common = 1, Epic = 5, Legendary = 20 },
				LoginReward = 50,
				ComicsSceneNameFormat = "Comics{0}"
			};
			AssertRoundTrip(general, o => (GeneralConfigDataProxy)o, p => (GeneralConfigData)p);
		}

		[Fact]
		public void MissionsQuestsLeaguesPvpAndGameStartRoundTrip()
		{
			// Zero values such as Gold 0 are included so the JSON comparison also covers fields
			// that hold their default.
			var stage = new MissionStageData
			{
				Deck = "deck1", DeckLevelUnits = 2, DeckLevelBonus = new Dictionary<string, int> { { "knight", 1 } },
				GenerateDeck = new MissionStageDeckGenerationData { Units = CardPresetCategory.ens, All = CardPresetCategory.gray },
				Cost = 3,
				Reward = new MissionRewardData { Gold = 0, Chests = new[] { "chest_a" }, Experience = 7 },
				Challenges = new[] { "win_fast" },
				SwipeCooldown = new SwipeCooldownsData { Initial = 1, Turn = 2 }
			};
			// Hard is an empty stage and Medium is left null, so both a nested config with every
			// field at its default and a missing one must round-trip.
			AssertRoundTrip(new MissionData { Id = "m1", Comics = 0, Normal = stage, Hard = new MissionStageData() },
				o => (MissionDataProxy)o, p => (MissionData)p);
			AssertRoundTrip(new MissionsSequenceData { Missions = new List<string> { "m1", "m2" }, Tutorial = new List<string>() },
				o => (MissionsSequenceDataProxy)o, p => (MissionsSequenceData)p);
			AssertRoundTrip(new DeckData { TechnicalName = "deck1", Cards = new List<string> { "knight" } }, o => (DeckDataProxy)o, p => (DeckData)p);
			AssertRoundTrip(new QuestsConfigData
				{
					Quests = new List<QuestConfigData> { new QuestConfigData { TechnicalName = "q1", Amount = 3, ChestTokens = 0 }, new QuestConfigData { Gold = 40 } },
					Sequence = new List<string> { "q1" }
				}, o => (QuestsConfigDataProxy)o, p => (QuestsConfigData)p);
			AssertRoundTrip(new LeagueConfigData { Id = "bronze", League = 1, Stars = 3, Reward = new LeagueRewardConfigData { Gold = 5, Flasks = 1 } },
				o => (LeagueConfigDataProxy)o, p => (LeagueConfigData)p);
			AssertRoundTrip(new PvpTierConfigData { Min = 0, Max = 99, Reward = new PvpRewardData { Gold = 1, PvPPoints = 10 } },
				o => (PvpTierConfigDataProxy)o, p => (PvpTierConfigData)p);
			AssertRoundTrip(new GameStartData { Gold = 100, Units = new List<string> { "knight" }, Exp = new ExpCardsCountData { Gray = 2 }, DuplicatesCount = 1 },
				o => (GameStartDataProxy)o, p => (GameStartData)p);
			AssertRoundTrip(new ChestPricesConfigData { TokenChestPrice = new Dictionary<string, int> { { "c", 10 } } },
				o => (ChestPricesConfigDataProxy)o, p => (ChestPricesConfigData)p);
			AssertRoundTrip(new CurrencyBundleData { Id = "b", PriceCurrency = ShopCurrency.ST, GrantCurrency = ShopCurrency.AU, GrantAmount = 9 },
				o => (CurrencyBundleDataProxy)o, p => (CurrencyBundleData)p);
		}

		[Fact]
		public void UpgradesOverridesAndChestSummariesRoundTrip()
		{
			// Effects is an int-keyed dictionary of objects that hold string dictionaries of their
			// own.
			AssertRoundTrip(new Upgrade
				{
					Id = "u", Effects = new Dictionary<int, TierEffect>
					{
						{ 1, new TierEffect { Mode = "add", Params = new Dictionary<string, string> { { "amount", "2" } } } }
					}
				}, o => (UpgradeProxy)o, p => (Upgrade)p);
			AssertRoundTrip(new UnitOverride { Source = "knight", Hp = 3, AddAbility = new List<string> { "a" }, Upgrade = new Dictionary<string, int> { { "u", 2 } } },
				o => (UnitOverrideProxy)o, p => (UnitOverride)p);
			// Hp 0 beside All 1 checks that a zero multiplier is kept.
			AssertRoundTrip(new StatsOverrideMultiplier { All = 1, Hp = 0 }, o => (StatsOverrideMultiplierProxy)o, p => (StatsOverrideMultiplier)p);
			// ChestTrophyData is built through its constructor, and the empty MayContain list must
			// come back empty, not null.
			AssertRoundTrip(new ChestTrophiesData { Id = "c", Contain = new List<ChestTrophyData> { new ChestTrophyData(ChestTrophyType.GOLD, 5) }, MayContain = new List<ChestTrophyData>() },
				o => (ChestTrophiesDataProxy)o, p => (ChestTrophiesData)p);
			AssertRoundTrip(new AdditionalUnitsData { Round = 2, Units = new[] { "wolf" } }, o => (AdditionalUnitsDataProxy)o, p => (AdditionalUnitsData)p);
		}

		[Fact]
		public void CardPresetWithAbilityEffectsAndClassTypeWithTiersRoundTrip()
		{
			// Nested ability effects and a list of lists of animation keys go through the card
			// proxy along with an empty Awaken array.
			var card = new CardPreset
			{
				Type = CardPresetType.Unit, TechName = "knight", Rarity = Rarity.Epic, Category = CardPresetCategory.friz, Duration = 2,
				Tags = new[] { "melee" }, Awaken = new string[0],
				Upgrade = new Upgrade { Id = "up", Effects = new Dictionary<int, TierEffect> { { 2, new TierEffect { Mode = "mult" } } } },
				Ability_v = new Ability
				{
					Id = "strike", Type = "attack", Costhp = 1,
					Effects = new List<AbilityEffect> { new AbilityEffect { Name = "DAMAGE", Tag = "attack", Params = new Dictionary<string, string> { { "amount", "3" } } } }
				},
				Effect_v = new AnimationCommand { Keys = new List<List<AnimationKey>> { new List<AnimationKey> { new AnimationKey { Name = "hit", Time = 0.5f } } } }
			};
			AssertRoundTrip(card, o => (CardPresetProxy)o, p => (CardPreset)p);
			AssertRoundTrip(new ClassPreset { Id = "knight", Hp = 10, At = 3, Stride = 2, Range = 1, Coat = 1 }, o => (ClassPresetProxy)o, p => (ClassPreset)p);
			// Tiers maps ints to lists, including an empty list for tier 2.
			AssertRoundTrip(new ClassType
				{
					Title = "Knight", ExtraStrideLength = 1, Buttons = new List<string> { "move" },
					Tiers = new Dictionary<int, List<string>> { { 1, new List<string> { "strike" } }, { 2, new List<string>() } }
				}, o => (ClassTypeProxy)o, p => (ClassType)p);
		}

		[Fact]
		public void NullConfigGivesNullProxyAndUnflaggedProxyGivesNullOrDefault()
		{
			// A null config gives a null proxy, and a proxy whose NotNull flag is not set gives a
			// null config even when, as with Id "x", other fields are filled.
			Assert.Null((GeneralConfigDataProxy)(GeneralConfigData)null);
			Assert.Null((MissionData)new MissionDataProxy());
			Assert.Null((LeagueConfigData)new LeagueConfigDataProxy { NotNull = false, Id = "x" });
			// For the HubTime struct, a default value gives a null proxy and an empty proxy gives
			// back the default value; a null CurrencyExchangeRate proxy likewise gives the default
			// struct.
			Assert.Null((HubTimeProxy)default(HubTime));
			Assert.Equal(default(HubTime), (HubTime)new HubTimeProxy());
			Assert.Equal(default(CurrencyExchangeRate), (CurrencyExchangeRate)(CurrencyExchangeRateProxy)null);
			// A null nested config and a null list survive inside a present one.
			var back = (GeneralConfigData)(GeneralConfigDataProxy)new GeneralConfigData();
			Assert.NotNull(back);
			Assert.Null(back.Mine);
			Assert.Null(back.PlayerLeveling);
			Assert.Null(back.Events);
		}
	}
}
