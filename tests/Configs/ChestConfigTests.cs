/*
 * Tests the conversion of chest configs into trophy summaries, the classification of single
 * rewards, and reading card amounts by rarity.
 */
using System;
using System.Linq;
using Terminus.Core.Configs;
using Xunit;

namespace Terminus.Tests.Configs
{
	public class ChestConfigTests
	{
		[Fact]
		public void ChestSummaryPutsSameTypeGroupsInContainAndJoinsRanges()
		{
			var chest = new ChestConfig
			{
				Id = "wooden",
				Trophies = new[]
				{
					new[] { new ChestRewardConfig { Gold = 10 }, new ChestRewardConfig { Gold = 30 } },
					new[] { new ChestRewardConfig { CardRarity = Rarity.Epic }, new ChestRewardConfig { Fame = 5 }, new ChestRewardConfig { Fame = 2 } },
					new ChestRewardConfig[0]
				}
			};

			// Groups whose rewards share one type go to Contain, mixed groups go to MayContain
			// split by type, and an empty group adds nothing.
			var summary = ChestTrophiesDataHelper.ConvertFromChestConfigData(chest);

			Assert.Equal("wooden", summary.Id);
			var gold = Assert.Single(summary.Contain);
			Assert.Equal((ChestTrophyType.GOLD, 10, 30), (gold.type, gold.MinQuantity, gold.MaxQuantity));
			// Each range runs from the smallest to the largest quantity whatever their order: fame
			// 5 and 2 give 2 to 5, and one epic card gives 1 to 1.
			Assert.Equal(new[] { (ChestTrophyType.CARD_EPIC, 1, 1), (ChestTrophyType.FAME, 2, 5) },
				summary.MayContain.Select(t => (t.type, t.MinQuantity, t.MaxQuantity)));
		}

		[Fact]
		public void RewardClassifiesSingleAndMixedRewards()
		{
			Assert.Equal(ChestTrophyType.STRIX, new ChestRewardConfig { Strix = 1 }.ToChestTrophyType());
			// A field that is set counts even at 0, so Exp = 0 still gives EXP; no field, or two
			// or more fields, give NONE_OR_MIXED.
			Assert.Equal(ChestTrophyType.EXP, new ChestRewardConfig { Exp = 0 }.ToChestTrophyType());
			Assert.Equal(ChestTrophyType.CARD_LEGENDARY, new ChestRewardConfig { CardRarity = Rarity.Legendary }.ToChestTrophyType());
			Assert.Equal(ChestTrophyType.NONE_OR_MIXED, new ChestRewardConfig().ToChestTrophyType());
			Assert.Equal(ChestTrophyType.NONE_OR_MIXED, new ChestRewardConfig { Gold = 5, CardRarity = Rarity.Common }.ToChestTrophyType());
			Assert.Equal(ChestTrophyType.NONE_OR_MIXED, new ChestRewardConfig { Gold = 5, Fame = 1, Flasks = 2 }.ToChestTrophyType());
		}

		[Fact]
		public void CardAmountIsReadByRarityAndAnUnknownRarityThrows()
		{
			var amount = new CardAmountData { Common = 7, Epic = 3, Legendary = 1 };
			Assert.Equal(new[] { 7, 3, 1 }, new[] { Rarity.Common, Rarity.Epic, Rarity.Legendary }.Select(amount.Get));
			// A value outside the named rarities throws ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => amount.Get((Rarity)42));
		}
	}
}
