namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A card the player holds.
	/// </summary>
	public class CardState
	{
		public string Id { get; set; }
		public string TechnicalName { get; set; }
		public int Experience { get; set; }
		public int Level { get; set; }
		public bool IsNew { get; set; }
	}
}
