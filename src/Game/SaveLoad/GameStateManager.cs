namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// Owns the active game: the server-backed game is created at login and thrown away when the start fails.
	/// </summary>
	public sealed class GameStateManager
	{
		public GameState ActiveGame { get; private set; }

		public GameState CreateServerGame(string playerId)
		{
			ActiveGame = new GameState();
			ActiveGame.Player.Id = playerId;
			return ActiveGame;
		}

		public void DiscardServerGame()
		{
			ActiveGame = null;
		}
	}
}
