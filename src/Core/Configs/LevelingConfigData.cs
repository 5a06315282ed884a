/*
 * Integer lists for each Rarity value: one for Common, one for Epic and one for Legendary.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class LevelingConfigData
	{
		public List<int> Common { get; set; }
		public List<int> Epic { get; set; }
		public List<int> Legendary { get; set; }
	}
}
