#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
using Terminus.Core.Configs;

namespace Terminus.Core.Configs
{


	public sealed class ChestConfig
	{
		public string Id { get; set; }
		public ChestRewardConfig[][] Trophies { get; set; }
	}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
