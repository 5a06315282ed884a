using UnityEngine;

namespace Terminus.Game.Camp.UI
{
	/// <summary>
	/// The unit's attack type: melee at range 1, ranged beyond; nothing for other cards.
	/// </summary>
	public sealed class UiUnitAttackTypeView : MonoBehaviour
	{
		[SerializeField] private GameObject _melee;
		[SerializeField] private GameObject _ranged;

		public UnitsCache UnitsCache { get; set; }

		public void Show(string technicalName, int level)
		{
			var unit = (UnitsCache ?? (UnitsCache = new UnitsCache())).Get(technicalName, level);
			_melee.SetActive(unit != null && unit.range <= 1);
			_ranged.SetActive(unit != null && unit.range > 1);
		}
	}
}
