/*
 * Hides a UI element when it is enabled. When AnimateAppear runs as a coroutine, it fades the
 * element in over _appearTime while shaking its scale.
 */
using System.Collections;
using DG.Tweening;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Story.BattleResults
{
    public sealed class UIShakeAndFadeOutBehaviour : MonoBehaviour
    {
        public float ScaleShakeAmount = 1.2F;
        public float ScaleShakeDuration = 0.25F;
        [SerializeField] private Ease _appearEase;
        [SerializeField] private float _appearTime;

        private CanvasGroup _canvasGroup;

        private void Awake()
        {
            // Adds a CanvasGroup if there is none, so OnEnable always has one to zero.
            _canvasGroup = gameObject.GetOrAddComponent<CanvasGroup>();
        }

        private void OnEnable()
        {
            _canvasGroup.alpha = 0F;
        }

        public IEnumerator AnimateAppear()
        {
            _canvasGroup.DOFade(1F, _appearTime).SetEase(_appearEase);
            transform.DOShakeScale(ScaleShakeDuration, ScaleShakeAmount, 1);
            // Waits only for the fade, so a ScaleShakeDuration longer than _appearTime keeps
            // shaking after the coroutine ends.
            yield return new WaitForSeconds(_appearTime);
        }
    }
}
