#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
using Terminus.Extensions;

namespace Terminus.Core.Configs
{

	public sealed class ChestRewardConfig
	{
		public int Weight { get; set; }
		public int Gold { get; set; }
		public int Fame { get; set; }
		public int Strix { get; set; }
		public int Flasks { get; set; }
		public int Supplies { get; set; }
		public string Card { get; set; }
		public Rarity? CardRarity { get; set; }
		public string CardCategory { get; set; }
		public int? Exp { get; set; }
		public string ExpCat { get; set; }

		public bool IsRandomExp()
		{
			return Exp.HasValue && ExpCat.IsNullOrEmpty();
		}

		public ChestTrophyType ToChestTrophyType()
		{
			var type = ChestTrophyType.NONE_OR_MIXED;
			var count = 0;
			if (Gold > 0)
			{
				type = ConvertHelper(ChestTrophyType.GOLD, ref count);
			}
			if (Fame > 0)
			{
				type = ConvertHelper(ChestTrophyType.FAME, ref count);
			}
			if (Strix > 0)
			{
				type = ConvertHelper(ChestTrophyType.STRIX, ref count);
			}
			if (Flasks > 0)
			{
				type = ConvertHelper(ChestTrophyType.FLASK, ref count);
			}
			if (Supplies > 0)
			{
				type = ConvertHelper(ChestTrophyType.SUPPLIES, ref count);
			}
			if (Exp != null)
			{
				type = ConvertHelper(ChestTrophyType.EXP, ref count);
			}
			switch (CardRarity)
			{
				case Rarity.Common:
					type = ConvertHelper(ChestTrophyType.CARD_COMMON, ref count);
					break;
				case Rarity.Epic:
					type = ConvertHelper(ChestTrophyType.CARD_EPIC, ref count);
					break;
				case Rarity.Legendary:
					type = ConvertHelper(ChestTrophyType.CARD_LEGENDARY, ref count);
					break;
			}
			return type;
		}

		private static ChestTrophyType ConvertHelper(ChestTrophyType trophyType, ref int count)
		{
			ChestTrophyType type;
			if (count == 0)
			{
				type = trophyType;
				count = count + 1;
			} else
			{
				type = ChestTrophyType.NONE_OR_MIXED;
			}

			return type;
		}
	}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
