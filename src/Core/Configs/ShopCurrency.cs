namespace Terminus.Core.Configs
{
	/// <summary>
	/// The names are the virtual currency codes the server uses: ST strix, AU gold, FL flasks,
	/// RM real money.
	/// </summary>
	public enum ShopCurrency
	{
		None,
		ST,
		AU,
		FL,
		RM
	}
}
