using TMPro;
using UnityEngine;

namespace Terminus.Game.Camp.UI.UiQuests
{
	/// <summary>
	/// A counter badge: shows the value, and hides itself at zero.
	/// </summary>
	public sealed class UiStickerView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _valueText;

		public void SetValue(int value)
		{
			_valueText.text = value.ToString();
			gameObject.SetActive(value > 0);
		}
	}
}
