using Terminus.Core.Helper;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class AdditionalUnitsData
	{
		public int Round { get; set; }
		public int Side { get; set; }
		public string[] Units { get; set; }
	}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
