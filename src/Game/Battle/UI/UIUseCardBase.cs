using System;
using DG.Tweening;
using Terminus.Extensions;
using Terminus.Game.Camp.UI;
using UnityEngine;

namespace Terminus.Game.Battle.UI
{
    /// <summary>
    /// Template of the card that flies up from the hand when it is played.
    /// </summary>
    public class UIUseCardBase : MonoBehaviour
    {
        [SerializeField] private UICardView _card = null;
        [SerializeField] private float _moveCardAnimTime = 1f;
        [SerializeField] private float _flyHeight = 200f;

        public float MoveCardAnimTime => _moveCardAnimTime;

        /// <summary>
        /// A copy of this template beside it, showing the card at the given world position.
        /// </summary>
        public UIUseCardBase Instantiate(string techName, int level, Vector3 worldPos)
        {
            var copy = UnityEngine.Object.Instantiate(gameObject, transform.parent).GetComponent<UIUseCardBase>();
            copy.transform.position = worldPos;
            copy.gameObject.SetActive(true);
            if (copy._card != null) copy._card.Show(techName, level);
            return copy;
        }

        /// <summary>
        /// Flies up and fades out, then destroys itself and calls onComplete.
        /// </summary>
        public void ShowUseAniamtion(Action onComplete)
        {
            var group = this.GetOrAddComponent<CanvasGroup>();
            group.alpha = 1f;
            DOTween.Sequence()
                .Append(transform.DOMoveY(transform.position.y + _flyHeight, _moveCardAnimTime).SetEase(Ease.OutQuint))
                .Join(group.DOFade(0f, _moveCardAnimTime).SetEase(Ease.InQuint))
                .AppendCallback(() =>
                {
                    gameObject.Destroy();
                    onComplete.Call();
                });
        }
    }
}
