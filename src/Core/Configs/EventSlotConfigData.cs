/*
 * A value-type record of gold, fame and a float epic rate.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public struct EventSlotConfigData
	{
		public int Gold { get; set; }
		public int Fame { get; set; }
		public float EpicRate { get; set; }
	}
}
