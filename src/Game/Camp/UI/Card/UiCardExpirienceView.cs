/*
 * Draws a card's experience against CampGameLogic's requirement for its next level; at the highest
 * level, which has no requirement, it shows the bare experience and a full bar.
 */
using TMPro;
using Terminus.Core.Configs;
using Terminus.Game.SaveLoad;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI.Card
{
	/// <summary>
	/// The card's experience towards its next level: a bar and "experience/needed".
	/// </summary>
	public sealed class UiCardExpirienceView : MonoBehaviour
	{
		[SerializeField] private Image _bar;
		[SerializeField] private TextMeshProUGUI _text;

		public void Show(CardState card)
		{
			var needed = Camp.CampGameLogic.GetExperienceToUpgrade(card);
			_text.text = needed.HasValue ? $"{card.Experience}/{needed}" : card.Experience.ToString();
			// For example, 30 experience of 40 needed fills 0.75, and experience beyond the need
			// stays clamped at a full bar.
			_bar.fillAmount = needed.HasValue ? Mathf.Clamp01((float) card.Experience / needed.Value) : 1f;
		}
	}
}
