/*
 * Shows a unit's hit points and attack. For a card, it builds the unit from the card's name and
 * level through an assigned UnitsCache, or one it creates on first use. A null unit, which the
 * cache returns for non-unit cards, deactivates the whole object.
 */
using TMPro;
using Terminus.Core;
using Terminus.Game.SaveLoad;
using UnityEngine;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The unit's hit points and attack; hidden for other cards.
	/// </summary>
	public sealed class UiUnitStatsView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _hpText;
		[SerializeField] private TextMeshProUGUI _attackText;

		public UnitsCache UnitsCache { get; set; }

		public void Show(CardState card)
		{
			Show((UnitsCache ?? (UnitsCache = new UnitsCache())).Get(card.TechnicalName, card.Level));
		}

		public void Show(Unit unit)
		{
			gameObject.SetActive(unit != null);
			if (unit != null)
			{
				_hpText.text = unit.hp.ToString();
				_attackText.text = unit.at.ToString();
			}
		}
	}
}
