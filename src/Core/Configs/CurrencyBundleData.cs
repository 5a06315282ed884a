/*
 * A bundle named by its id that costs PriceAmount of PriceCurrency and grants GrantAmount of
 * GrantCurrency.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class CurrencyBundleData
	{
		public string Id { get; set; }
		public ShopCurrency PriceCurrency { get; set; }
		public int PriceAmount { get; set; }
		public ShopCurrency GrantCurrency { get; set; }
		public int GrantAmount { get; set; }
	}
}
