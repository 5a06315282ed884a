using UnityEngine;

namespace Terminus.Game.Camp.UI.Card
{
	/// <summary>
	/// A highlight that slides across its object, from the left edge to the right, over and over while enabled;
	/// a period of 0 keeps it at the left edge.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class UiSliderCycledEffect : MonoBehaviour
	{
		[SerializeField] private RectTransform _slider;
		[SerializeField] private float _period = 1f;

		private float _progress;

		private void Update()
		{
			_progress = _period > 0 ? (_progress + Time.deltaTime / _period) % 1 : 0;
			var width = ((RectTransform) transform).rect.width;
			_slider.anchoredPosition = new Vector2((_progress - 0.5f) * width, _slider.anchoredPosition.y);
		}
	}
}
