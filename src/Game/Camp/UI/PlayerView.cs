/*
 * Copies a player state's nickname and level into two text fields each time Show is called;
 * nothing refreshes them between calls.
 */
using TMPro;
using Terminus.Game.SaveLoad;
using UnityEngine;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The player's nickname and level.
	/// </summary>
	public sealed class PlayerView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _nicknameText;
		[SerializeField] private TextMeshProUGUI _levelText;

		public void Show(PlayerState player)
		{
			_nicknameText.text = player.Nickname;
			_levelText.text = player.Level.ToString();
		}
	}
}
