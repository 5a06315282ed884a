using UnityEngine;

namespace Terminus.Game.Camp.UI.Card
{
	/// <summary>
	/// A highlight that slides across its object over and over while enabled.
	/// </summary>
	public sealed class UiSliderCycledEffect : MonoBehaviour
	{
		[SerializeField] private RectTransform _slider;
		[SerializeField] private float _period = 1f;

		private float _time;

		private void Update()
		{
			_time = (_time + Time.deltaTime) % _period;
			_slider.anchoredPosition = new Vector2(_time / _period, _slider.anchoredPosition.y);
		}
	}
}
