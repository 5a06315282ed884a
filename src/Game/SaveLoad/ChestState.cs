namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A chest the player holds.
	/// </summary>
	public class ChestState
	{
		public string Id { get; set; }
		public string TechnicalName { get; set; }
	}
}
