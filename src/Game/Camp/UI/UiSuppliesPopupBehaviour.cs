/*
 * A popup screen that shows how many supplies a mission is missing and reports its opening and
 * closing through its IScreen events. ShowMissing writes the number, shows the object and raises
 * Open. The close button raises Close and then hides the object. Awake hides and deactivates the
 * object at once, so the popup starts closed.
 */
using TMPro;
using Terminus.Extensions;
using Terminus.Game.SaveLoad;
using Terminus.Game.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The popup telling how many supplies a mission still needs.
	/// </summary>
	public sealed class UiSuppliesPopupBehaviour : MonoBehaviour, IScreen
	{
		[SerializeField] private TextMeshProUGUI _missingText;
		[SerializeField] private Button _closeButton;

		private readonly UnityEvent _opened = new UnityEvent();
		private readonly UnityEvent _closed = new UnityEvent();

		ScreenType IScreen.ScreenType => ScreenType.Supplies;
		UnityEvent IScreen.Close => _closed;
		UnityEvent IScreen.Open => _opened;

		public void ShowMissing(GameState game, int missingAmount)
		{
			_missingText.text = missingAmount.ToString();
			gameObject.Show();
			_opened.Invoke();
		}

		private void Awake()
		{
			_closeButton.onClick.AddListener(() =>
			{
				// Close is raised before the hide begins, so listeners run while the popup is
				// still visible.
				_closed.Invoke();
				gameObject.Hide(null, true);
			});
			gameObject.HideImmediate().SetActive(false);
		}
	}
}
