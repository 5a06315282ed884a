using UnityEngine.Events;

namespace Terminus.Game.UI
{
	/// <summary>
	/// A screen that tells when it opens and closes.
	/// </summary>
	public interface IScreen
	{
		ScreenType ScreenType { get; }
		UnityEvent Close { get; }
		UnityEvent Open { get; }
	}
}
