namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// Holds the game state being played.
	/// </summary>
	public class GameStateManager
	{
		public GameState ActiveGame { get; set; }
	}
}
