using DG.Tweening;
using UnityEngine;

namespace Terminus.Game.Camp.UI.MissionsMap
{
	/// <summary>
	/// A mission's row of stars: the first Count star objects are shown.
	/// </summary>
	public sealed class UIStarsView : MonoBehaviour
	{
		[SerializeField] private GameObject[] _stars;

		public int Count { get; private set; }

		public void ShowImmediate(int stars)
		{
			Count = stars;
			for (var i = 0; i < _stars.Length; i++)
			{
				_stars[i].SetActive(i < stars);
			}
		}

		/// <summary>
		/// Adds the given stars to those shown, one by one.
		/// </summary>
		public Tween DOStars(MissionStarsModel to)
		{
			var sequence = DOTween.Sequence();
			for (var i = 0; i < to.Total; i++)
			{
				sequence.AppendInterval(0.2f).AppendCallback(() => ShowImmediate(Count + 1));
			}
			return sequence;
		}
	}
}
