using TMPro;
using Terminus.Game.SaveLoad;
using UnityEngine;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The supplies counter: the game's supplies out of the most that can be stored.
	/// </summary>
	public sealed class UiSuppliesView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _amountText;

		public void Show(GameState game)
		{
			_amountText.text = $"{game.Supplies}/{ConfigDataProvider.General.MaxSupplies}";
		}
	}
}
