/*
 * Shows a card tag by pointing a localized text at the term "Unit/Tag/" plus the tag name.
 */
using UnityEngine;

using I2.Loc;

namespace Terminus.Game.Camp.UI.DeckManagement
{
	public sealed class UiDeckManagementCardTooltipTagView : MonoBehaviour
	{
		[SerializeField]
		Localize _tagLocalize;

		public string Tag
		{
			set
			{
				var term = "Unit/Tag/" + value;
				_tagLocalize.SetTerm(term);
			}
		}
	}
}
