namespace Terminus.Core.Configs
{
	/// <summary>
	/// The names are the "Type" strings of the server's trophies.
	/// </summary>
	public enum TrophyType
	{
		NONE,
		GOLD,
		FAME,
		STRIX,
		FLASK,
		SUPPLIES,
		EXP,
		CARD
	}
}
