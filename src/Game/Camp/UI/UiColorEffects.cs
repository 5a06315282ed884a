using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI
{
    /// <summary>
    /// Darkens every graphic under this object by tinting its canvas renderer, and greys them by the
    /// _EffectAmount of one material they all share (a copy of an override material, or the grayscale one).
    /// </summary>
    public class UiColorEffects : MonoBehaviour
    {
        private Tweener _darken;
        private Tweener _greyscale;
        private Material _material;

        public float DarkenAmount { get; private set; }
        public float GreyscaleAmount { get; private set; }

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

        public Tweener DoGreyscaleAmount(float amount, float duration = 0.25f)
        {
            _greyscale?.Kill();
            return _greyscale = DOTween.To(() => GreyscaleAmount, ApplyGreyscale, amount, duration).SetTarget(this);
        }

        public void SetGreyscaleAmountImmediate(float amount)
        {
            _greyscale?.Kill();
            ApplyGreyscale(amount);
        }

        public void SetImmediate(float greyscale, float darken)
        {
            SetGreyscaleAmountImmediate(greyscale);
            SetDarkenAmountImmediate(darken);
        }

        public void SetOverrideMaterial(Material material)
        {
            SetMaterial(new Material(material));
            ApplyGreyscale(GreyscaleAmount);
        }

        /// <summary>
        /// Applies the effect again, to graphics added since too.
        /// </summary>
        public void SetDirty()
        {
            ApplyGreyscale(GreyscaleAmount);
            SetMaterial(_material);
            ApplyDarken(DarkenAmount);
        }

        private void ApplyGreyscale(float amount)
        {
            GreyscaleAmount = amount;
            if (_material == null) SetMaterial(new Material(Shader.Find("Terminus/UI/Grayscale")));
            _material.SetFloat("_EffectAmount", amount);
        }

        /// <summary>
        /// Gives every graphic under this object the shared material; the greyscale then only sets its amount.
        /// </summary>
        private void SetMaterial(Material material)
        {
            _material = material;
            foreach (var graphic in GetComponentsInChildren<Graphic>(true))
                graphic.material = material;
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
