using System.Collections.Generic;
using Terminus.Core.Helper;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class ChestTrophiesData
	{
		public string Id { get; set; }
		public List<ChestTrophyData> Contain { get; set; }
		public List<ChestTrophyData> MayContain { get; set; }
	}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
