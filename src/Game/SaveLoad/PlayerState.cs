using System.Collections.Generic;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A player's profile: the local player or a PvP opponent.
	/// </summary>
	public sealed class PlayerState
	{
		public string Id;
		public string Nickname;
		public string Portrait;
		public int Experience;
		public int Level;
		public int PvpPoints;
		public List<CardState> Deck = new List<CardState>();
	}
}
