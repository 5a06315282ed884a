using System.Collections.Generic;
using System.Linq;
using Terminus.Core.Configs;
using Terminus.Core.Helper;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.Configs
{
	public class ChestTrophiesDataHelper
	{
		/// <summary>
		/// Each inner array of Trophies is one group. A group goes to Contain when every reward in
		/// it converts to the same trophy type, including a group that is all NONE_OR_MIXED.
		/// Otherwise the group goes to MayContain.
		/// </summary>
		public static ChestTrophiesData ConvertFromChestConfigData(ChestConfig src)
		{
			var res = new ChestTrophiesData {Contain = new List<ChestTrophyData>(), MayContain = new List<ChestTrophyData>()};
			res.Id = src.Id;
			foreach (var group in src.Trophies)
			{
				// Empty groups add nothing to either list.
				if (group.Length != 0)
				{
					var type = group.First().ToChestTrophyType();
					var isMust = group.All(x => x.ToChestTrophyType() == type);
					foreach (var reward in group)
					{
						AppendReward(res, reward, isMust);     
					}
				}
			}
			return res;
		}

		private static void AppendReward(ChestTrophiesData res, ChestRewardConfig reward, bool contains)
		{
			var trophies = ConvertRewardToTrophy(reward);
			var list = contains ? res.Contain : res.MayContain; 
			foreach (var trophy in trophies)
			{
				// Entries of the same type are merged with Join, not Add, so the result holds the
				// min and max across alternatives. Gold rewards of 10 and 30 give a range of 10 to
				// 30.
				var existing = list.FirstOrDefault(x => x.type == trophy.type);
				if (existing != null)
					existing.Join(trophy);
				else
					list.Add(trophy);
			}	        
		}

		private static List<ChestTrophyData> ConvertRewardToTrophy(ChestRewardConfig reward)
		{
			var res = new List<ChestTrophyData>();
			if (reward.Gold > 0)
			{
				res.Add(new ChestTrophyData(ChestTrophyType.GOLD, reward.Gold));
			}
			if (reward.Fame > 0)
			{
				res.Add(new ChestTrophyData(ChestTrophyType.FAME, reward.Fame));
			}
			if (reward.Strix > 0)
			{
				res.Add(new ChestTrophyData(ChestTrophyType.STRIX, reward.Strix));
			}
			if (reward.Flasks > 0)
			{
				res.Add(new ChestTrophyData(ChestTrophyType.FLASK, reward.Flasks));
			}
			if (reward.Supplies > 0)
			{
				res.Add(new ChestTrophyData(ChestTrophyType.SUPPLIES, reward.Supplies));
			}
			// Exp is added whenever it has a value, even 0, while the currencies above need a
			// positive amount.
			if (reward.Exp.HasValue)
			{
				res.Add(new ChestTrophyData(ChestTrophyType.EXP, reward.Exp.Value));
			}
			if (reward.CardRarity != null)
			{
				var type = ChestTrophyType.GOLD;
				switch (reward.CardRarity)
				{
					case Rarity.Common:
						type = ChestTrophyType.CARD_COMMON;
						break;
					case Rarity.Epic:
						type = ChestTrophyType.CARD_EPIC;
						break;
					case Rarity.Legendary:
						type = ChestTrophyType.CARD_LEGENDARY;
						break;
				}
				// A card reward always counts as a quantity of 1, whatever rarity it has.
				res.Add(new ChestTrophyData(type, 1));
			}
			return res;
		}
		
	}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
