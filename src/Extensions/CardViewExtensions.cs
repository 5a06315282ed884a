using DG.Tweening;
using I2.Loc;
using Terminus.AssetsManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Extensions
{
    public static class CardViewExtensions
    {
        /// <summary>
        /// Shows the card's localized title, term "Cards/Title/&lt;technical name&gt;".
        /// </summary>
        public static Localize ShowCardTitle(this Localize localize, string technicalName)
        {
            localize.SetTerm("Cards/Title/" + technicalName);
            return localize;
        }

        public static Image ShowCardImage(this Image image, string technicalName)
        {
            return image.SetSprite(AssetsProvider.GetCardImage(technicalName));
        }

        /// <summary>
        /// A pulse of the upgrade marks: up to 1.2 and back, without end.
        /// </summary>
        public static Sequence DOUpgradeTween(this Transform transform)
        {
            return DOTween.Sequence()
                .Append(transform.DOScale(1.2f, 0.4f).SetEase(Ease.InOutCubic))
                .Append(transform.DOScale(1f, 0.4f).SetEase(Ease.InOutCubic))
                .SetLoops(-1);
        }

        /// <summary>
        /// Plays the named frame state; no name stops the frame on its still state.
        /// </summary>
        public static void PlayFrameAnimation(this Animator animator, string name)
        {
            animator.Play(name ?? "Idle");
        }
    }
}
