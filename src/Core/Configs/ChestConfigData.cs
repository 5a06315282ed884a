/*
 * A chest's config: its id, visual name and rarity.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class ChestConfigData
	{
		public string Id { get; set; }
		public string Visual { get; set; }
		public Rarity Rarity { get; set; }
	}
}
