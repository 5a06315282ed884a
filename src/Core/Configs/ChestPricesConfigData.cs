/*
 * Token chest prices as integer amounts, keyed by string.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class ChestPricesConfigData
	{
		public Dictionary<string, int> TokenChestPrice { get; set; }
	}
}
