/*
 * Each time the object is enabled, fades the attached CanvasGroup from fully transparent to opaque
 * over AppearTime seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Story.BattleResults
{
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class UIFadeOutOnEnableBehaviour : MonoBehaviour
    {
        public float AppearTime = 0.2f;

        private void OnEnable()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0F;
            canvasGroup.DOFade(1F, AppearTime);
        }
    }
}
