using System;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// A comics scene's player: shown until its close button, then reports it has finished.
	/// </summary>
	public sealed class UiComicsBehaviour : MonoBehaviour
	{
		[SerializeField] private Button _closeButton;

		private Action _onFinished;

		public void Show(Action onFinished)
		{
			_onFinished = onFinished;
			gameObject.Show();
		}

		private void Awake()
		{
			_closeButton.onClick.AddListener(() =>
			{
				gameObject.Hide(null, true);
				_onFinished.Call();
			});
		}
	}
}
