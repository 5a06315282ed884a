/*
 * Finds a card's category in the configs and uses its enum name both to fetch the large category
 * icon and to build the localization term under DeckManagement/Emblem/ for its name.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The card's category: its icon and name.
	/// </summary>
	public sealed class UiUnitTypeView : MonoBehaviour
	{
		[SerializeField] private Image _icon;
		[SerializeField] private Localize _name;

		public void Show(string technicalName)
		{
			var category = ConfigDataProvider.GetCategory(technicalName).ToString();
			_icon.sprite = AssetsManagement.AssetsProvider.GetCardCategoryBig(category);
			_name.SetTerm("DeckManagement/Emblem/" + category);
		}
	}
}
