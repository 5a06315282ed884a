namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A player as the screens show them.
	/// </summary>
	public class PlayerState
	{
		public string Id { get; set; }
		public string Nickname { get; set; }
		public int Level { get; set; }
	}
}
