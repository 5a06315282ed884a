/*
 * One filter entry in deck management: a toggle plus a count label, with its category taken from
 * the GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Terminus.Game.Camp.UI.DeckManagement
{
	public sealed class UiDeckManagementFilterView : MonoBehaviour
	{
		public Toggle Toggle;
		public TextMeshProUGUI AmountText;
		public string Category
		{
			get
			{
				return name;
			}
		}
		public int Amount
		{
			set
			{
				AmountText.text = value.ToString();
			}
		}
	}
}
