using Terminus.Core.Configs;
using UnityEngine;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// A rarity decoration: one object per rarity, the card's shown.
	/// </summary>
	public sealed class UiRarityView : MonoBehaviour
	{
		[SerializeField] private GameObject _common;
		[SerializeField] private GameObject _epic;
		[SerializeField] private GameObject _legendary;

		public Rarity Rarity
		{
			set
			{
				_common.SetActive(value == Rarity.Common);
				_epic.SetActive(value == Rarity.Epic);
				_legendary.SetActive(value == Rarity.Legendary);
			}
		}
	}
}
