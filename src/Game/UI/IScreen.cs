using UnityEngine.Events;

namespace Terminus.Game.UI
{
	/// <summary>
	/// A screen that opens and closes over the game.
	/// </summary>
	public interface IScreen
	{
		ScreenType ScreenType { get; }
		UnityEvent Close { get; }
		UnityEvent Open { get; }
	}
}
