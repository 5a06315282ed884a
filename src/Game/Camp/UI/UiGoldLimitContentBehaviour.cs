using TMPro;
using Terminus.Game.SaveLoad;
using Terminus.UI.ModalWindows;
using UnityEngine;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The notice that today's gold limit is reached: the gold collected and the daily limit.
	/// </summary>
	public sealed class UiGoldLimitContentBehaviour : MonoBehaviour, IModalWindowContent
	{
		[SerializeField] private TextMeshProUGUI _goldText;

		public void Show(GameState game)
		{
			_goldText.text = $"{game.GoldCollected}/{ConfigDataProvider.General.MaxGoldPerDay}";
		}

		public void Show(ModalWindowHostBehaviour host)
		{
		}

		public void Hide(ModalWindowHostBehaviour host)
		{
		}
	}
}
