using System;
using Terminus.Core.Helper;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class ChestTrophyData
	{
		public ChestTrophyType type { get; set; }
		public int MinQuantity { get; set; }
		public int MaxQuantity { get; set; }
	
		public ChestTrophyData()
		{
			
		}
		public ChestTrophyData(ChestTrophyType type, int quantity)
		{
			this.type = type;
			MaxQuantity = MinQuantity = quantity;
		}

		public void Add(ChestTrophyData trophy)
		{
			MinQuantity += trophy.MinQuantity;
			MaxQuantity += trophy.MaxQuantity;
		}

		public void Join(ChestTrophyData trophy)
		{
			MinQuantity = Math.Min(MinQuantity, trophy.MinQuantity);
			MaxQuantity = Math.Max(MaxQuantity, trophy.MaxQuantity);
		}
	}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
