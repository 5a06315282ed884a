/*
 * Shows a modal prompt for the email password kept in PlayFabAuthProvider. Show stores the
 * callbacks, raises the opened event and prefills the field. OK or Enter saves non-empty text
 * back, runs the ok callback and closes, while the close button runs cancel and closes. Show has
 * to run before any button press, because the callbacks are only assigned there.
 */
using FMODUnity;
using I2.Loc;
using System;
using Terminus.Extensions;
using Terminus.Game.Messages;
using Terminus.Game.PlayFab;
using Terminus.Game.UI;
using Terminus.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScreenType = Terminus.Game.UI.ScreenType;

namespace Terminus.Game.Shop
{
	public sealed class UiEnterEmailPasswordBehaviour : MonoBehaviour, IScreen
	{
		[SerializeField]
		private Button _closeButton;
		[SerializeField]
		private Button _okButton;
		[SerializeField]
		private TMPro.TMP_InputField _input;

		private readonly UnityEvent _opened = new UnityEvent();
		private readonly UnityEvent _closed = new UnityEvent();

		private SaveLoad.GameState _game;
		private Action ok;
		private Action cancel;

		ScreenType IScreen.ScreenType => ScreenType.EnterEmail;
		UnityEvent IScreen.Close => _closed;
		UnityEvent IScreen.Open => _opened;


		public void Show(SaveLoad.GameState game, Action ok, Action cancel)
		{
			_game = game;
			this.ok = ok;
			this.cancel = cancel;

			gameObject.Show();
			_opened.Invoke();
			UpdateButtons();
		}

		public void Close()
		{
			_closed.Invoke();
			gameObject.Hide(null, true);
			
			RuntimeManager.PlayOneShot("event:/ui/tac/ui_tac_window_close_01");
		}

		private void UpdateButtons()
		{
			// Prefills from the stored value so it can simply be confirmed; focus goes to the
			// field only when nothing is stored yet.
			_input.text = PlayFabAuthProvider.EmailPassword;
			if (_input.text.IsNullOrEmpty()) { _input.Select(); }
		}

		void Awake()
		{
			_closeButton.onClick.AddListener(() =>
			{
				cancel.Call();
				Close();
			});
			_okButton.onClick.AddListener(() =>
			{
				// Empty text leaves the screen open and changes nothing.
				if (Validate(_input.text))
				{
					PlayFabAuthProvider.EmailPassword = _input.text;
					ok.Call();
					Close();
				}
			});
			_input.onSubmit.AddListener((string e) =>
			{
				// Pressing Enter runs the same path as the OK button, so an empty entry is rejected
				// here too and the screen stays open. Leaving the field, as a click on close does,
				// submits nothing.
				_okButton.onClick?.Invoke();
			});
			// Starts hidden and inactive until Show is called.
			gameObject.HideImmediate().SetActive(false);
		}

		private bool Validate(string pwd)
		{
			return pwd.IsNotNullOrEmpty();
		}
	}
}
