using Terminus.Core.Helper;

namespace Terminus.Game.Messages
{
	/// <summary>
	/// Messages from the screens to the game logic.
	/// </summary>
	public static class MessageBus
	{
		public static readonly Message<NewCardsInfoShownMessageArgs> CardsInfoShown = new Message<NewCardsInfoShownMessageArgs>();
		public static readonly Message<MissionEventArgs> PveMissionUnlockShown = new Message<MissionEventArgs>();
	}
}
