using TMPro;
using Terminus.Extensions;
using Terminus.Game.SaveLoad;
using UnityEngine;

namespace Terminus.Game.Camp.UI.Chests
{
	/// <summary>
	/// The chests hub: the chests the player holds out of the most that can be stored.
	/// </summary>
	public sealed class UiChestsHubScreenBehaviour : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _chestsText;

		public void Show(GameState game)
		{
			_chestsText.text = $"{game.Chests.Count}/{ConfigDataProvider.General.MaxStoredChests}";
			gameObject.Show();
		}
	}
}
