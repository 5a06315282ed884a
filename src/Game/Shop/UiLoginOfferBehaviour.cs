/*
 * Shows an offer to log in for a reward, with the amount taken from the general config and passed
 * into the localized text. Both buttons hide the screen and play the close sound; only OK also
 * sends the LoginProfile message.
 */
using FMODUnity;
using I2.Loc;
using Terminus.Extensions;
using Terminus.Game.Messages;
using Terminus.Game.PlayFab;
using Terminus.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScreenType = Terminus.Game.UI.ScreenType;

namespace Terminus.Game.Shop
{
	public sealed class UiLoginOfferBehaviour : MonoBehaviour, UI.IScreen
	{
		[SerializeField]
		private Button _closeButton;
		[SerializeField]
		private Button _okButton;
		[SerializeField]
		private Localize _offerText;

		private readonly UnityEvent _opened = new UnityEvent();

		ScreenType UI.IScreen.ScreenType => ScreenType.LoginOffer;
		/// <summary>
		/// Close listeners fire only on the close button, since OK hides the screen without
		/// invoking this event.
		/// </summary>
		UnityEvent UI.IScreen.Close => _closeButton.onClick;
		UnityEvent UI.IScreen.Open => _opened;

		public void Show(SaveLoad.GameState game)
		{
			gameObject.Show();
			_opened.Invoke();

			_offerText.SetValueParam(ConfigDataProvider.General.LoginReward);
		}

		void Awake()
		{
			_closeButton.onClick.AddListener(() =>
			{
				gameObject.Hide(null, true);
				RuntimeManager.PlayOneShot("event:/ui/tac/ui_tac_window_close_01");
			});
			_okButton.onClick.AddListener(() =>
			{
				gameObject.Hide(null, true);
				RuntimeManager.PlayOneShot("event:/ui/tac/ui_tac_window_close_01");
				UiMessageBus.LoginProfile.Send();
			});
			
			gameObject.HideImmediate().SetActive(false);
		}
	}
}
