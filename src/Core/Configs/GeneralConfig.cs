/*
 * Settings records for the wider game, grouped under a root GeneralConfigData that nests leveling,
 * card amount, mine, exchange rate and per-rarity experience sections. Every type carries
 * GenerateUnityProxy and is otherwise plain properties. The only logic is CardAmountData.Get,
 * which picks one of its three counts by rarity.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;


namespace Terminus.Core.Configs
{

	[GenerateUnityProxy]
	public sealed class GeneralConfigData
	{
		public LevelingConfigData LevelingCharacters { get; set; }
		public LevelingConfigData LevelingSupports { get; set; }
		/// <summary>
		/// MaxCards and BasePower are struct-typed properties, so the getter returns a copy. To
		/// change one count, read the value, edit it and assign the whole struct back, because
		/// assigning MaxCards.Common directly does not compile.
		/// </summary>
		public CardAmountData MaxCards { get; set; }
		public CardAmountData BasePower { get; set; }
		public EventSlotConfigData[] Events { get; set; }
		public MineConfigData Mine { get; set; }
		public Dictionary<int, int> PlayerLeveling { get; set; }
		public int GoldPerExpiriencePoint { get; set; }
		public int SameCategoryExpMult { get; set; }
		public int DiffCategoryExpMult { get; set; }
		public string ComicsSceneNameFormat { get; set; }
		public int PvpOpponentSearchPrice { get; set; }
		public string[] FinalVideoUrl { get; set; }
		public int MaxGoldPerDay { get; set; }
		public float BattleUnitsAnimationSpeed { get; set; }
		public float BattleFxAnimationSpeed { get; set; }
		public int MaxSupplies { get; set; }
		public float SuppliesPerMinute { get; set; }
		public CurrencyExchangeRate SuppliesExchangeRate { get; set; }
		public int MaxStoredChests { get; set; }
		public int MaxDailyChests { get; set; }
		
		public int DailyChestTokensReward { get; set; }
		public float DailyChestHours { get; set; }
		public string DailyChestTechnicalName { get; set; }
		
		public int DailyQuestTokensReward { get; set; }
		public int DailyQuestGoldReward { get; set; }
		

		public int FreeShopChestHours { get; set; }
		public HubTime DailyQuestRechargeTime { get; set; }
		public HubTime DailyQuestRechargeUpdateDelayTime { get; set; }

		public ExpPerCardRarityData ExpPerCard { get; set; }
		
		public int LoginReward { get; set; }
		
		public int RateMeFirstDelay { get; set; }
		
		public int RateMeRepeat { get; set; }
	}




	[GenerateUnityProxy]
	public sealed class ExpPerCardRarityData
	{
		public int Common { get; set; }
		public int Epic { get; set; }
		public int Legendary { get; set; }
	}




	[GenerateUnityProxy]
	public struct CurrencyExchangeRate
	{
		public int Lose { get; set; }
		public int Gain { get; set; }
	}




	[GenerateUnityProxy]
	public sealed class MineConfigData
	{
		/// <summary>
		/// Both maps are keyed by int, so a level missing from the config has no entry, and looking
		/// it up with the indexer throws KeyNotFoundException.
		/// </summary>
		public Dictionary< int, MineLevelData > Levels { get; set; }
		public Dictionary< int, MineRateLevelData > RateLevels { get; set; }
	}




	[GenerateUnityProxy]
	public sealed class MineRateLevelData
	{
		public int PerHour { get; set; }
		public int Price { get; set; }
	}




	[GenerateUnityProxy]
	public sealed class MineLevelData
	{
		public int Max { get; set; }
		public int Price { get; set; }
	}




	[GenerateUnityProxy]
	public struct CardAmountData
	{
		public int Common { get; set; }
		public int Epic { get; set; }
		public int Legendary { get; set; }

		/// <summary>
		/// Maps a rarity to the matching count, so Rarity.Epic with Epic set to 5 returns 5. Any
		/// Rarity value other than the three handled ones throws instead of returning a default.
		/// </summary>
		public int Get( Rarity rarity )
		{
			switch ( rarity )
			{
				case Rarity.Common:
					return Common;

				case Rarity.Epic:
					return Epic;

				case Rarity.Legendary:
					return Legendary;

				default:
					throw new System.ArgumentOutOfRangeException( nameof( rarity ), rarity, null );
			}
		}
	}

}
