namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// The virtual currency that counts the experience cards of each card category, in the order of CardPresetCategory.
	/// </summary>
	public enum CardExpCurrencyCode
	{
		EN,
		GR,
		GE,
		FR,
		EK,
		BA,
		BE
	}
}
