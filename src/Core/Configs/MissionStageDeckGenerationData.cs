/*
 * Optional card categories for units, supports or all cards; a null leaves that part unset.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class MissionStageDeckGenerationData
	{
		public CardPresetCategory? Units { get; set; }
		public CardPresetCategory? Supports { get; set; }
		public CardPresetCategory? All { get; set; }
	}
}
