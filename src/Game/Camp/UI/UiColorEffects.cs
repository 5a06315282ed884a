using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI
{
    /// <summary>
    /// Darkens every graphic under this object by tinting its canvas renderer.
    /// </summary>
    public class UiColorEffects : MonoBehaviour
    {
        private Tweener _darken;

        public float DarkenAmount { get; private set; }

        public Tweener DoDarkenAmount(float amount, float duration = 0.25f)
        {
            _darken?.Kill();
            return _darken = DOTween.To(() => DarkenAmount, ApplyDarken, amount, duration).SetTarget(this);
        }

        public void SetDarkenAmountImmediate(float amount)
        {
            _darken?.Kill();
            ApplyDarken(amount);
        }

        private void ApplyDarken(float amount)
        {
            DarkenAmount = amount;
            var tint = Color.Lerp(Color.white, Color.black, amount);
            foreach (var graphic in GetComponentsInChildren<Graphic>(true))
                if (graphic.canvasRenderer != null) graphic.canvasRenderer.SetColor(tint);
        }
    }
}
