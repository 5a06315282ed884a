using Terminus.Core.Configs;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// One reward: a card, a chest or an amount of a currency.
	/// </summary>
	public sealed class TrophyState
	{
		public TrophyState(TrophyType type, string id, string technicalName, bool isDuplicate, ShopCurrency currency, int currencyAmount)
		{
			Type = type;
			Id = id;
			TechnicalName = technicalName;
			IsDuplicate = isDuplicate;
			Currency = currency;
			CurrencyAmount = currencyAmount;
		}

		public TrophyType Type { get; }
		public string Id { get; }
		public string TechnicalName { get; }
		public bool IsDuplicate { get; }
		public ShopCurrency Currency { get; }
		public int CurrencyAmount { get; }
	}
}
