/*
 * Drives a grayscale shader on a single target: the object's MaskableGraphic, else its
 * Selectable's target graphic, else its SpriteRenderer. The component switches itself off on
 * enable when none is found. Otherwise LateUpdate builds the material on first use, then sends
 * Amount to the shader only when it differs from the last value sent. Disabling sets the shader
 * amount to 0, and destroying frees the material. DoAmount tweens Amount with DOTween.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Utility
{
    public sealed class GrayscaleEffect : MonoBehaviour
    {
        #region Public

        [Range(0, 1)]
        public float Amount;

        #endregion

        #region Private

        /// <summary>
        /// NaN marks that no amount has been sent yet; a numeric Amount never equals it, so the
        /// next LateUpdate pushes it.
        /// </summary>
        private float _oldAmount = float.NaN;

        private SpriteRenderer _spriteRenderer;
        private MaskableGraphic _graphic;
        private Mask _mask;
        private Material _material;

        private void OnEnable()
        {
            if (!IsRendererPresent())
            {
                enabled = false;
            }

            _oldAmount = float.NaN;
        }

        private void LateUpdate()
        {
            if (_material == null)
            {
                CreateMaterialAndSetToRenderer();
            }

            if (_oldAmount.Equals(Amount))
            {
                return;
            }

            _oldAmount = Amount;
            ShowEffectAmount(Amount);
        }

        private void ShowEffectAmount(float amount)
        {
            _material.SetFloat("_EffectAmount", amount);
            SetMaterialDirty();
        }

        private void OnDisable()
        {
            if (_material != null)
            {
                // Only the shader is reset. The Amount field keeps its value and is sent again
                // after OnEnable clears _oldAmount.
                ShowEffectAmount(0);
            }
        }

        private void OnDestroy()
        {
            Destroy(_material);
        }

        private bool IsRendererPresent()
        {
            return FindTarget();
        }

        private void CreateMaterialAndSetToRenderer()
        {
            _material = new Material(Shader.Find("Terminus/UI/Grayscale"));
            FindTarget();

            if (_graphic != null)
            {
                _graphic.material = _material;
                // Kept so SetMaterialDirty can make masked graphics rebuild.
                _mask = _graphic.GetComponentInParent<Mask>();
            }

            if (_spriteRenderer != null)
            {
                _spriteRenderer.material = _material;
            }
        }

        private bool FindTarget()
        {
            _graphic = GetComponent<MaskableGraphic>();
            if (_graphic != null)
            {
                return true;
            }

            var selectable = GetComponent<Selectable>();
            if (selectable != null)
            {
                _graphic = selectable.targetGraphic as MaskableGraphic;
                if (_graphic != null)
                {
                    return true;
                }
            }

            // Looked up only when no graphic was found, so with both present only the graphic gets
            // the material.
            _spriteRenderer = GetComponent<SpriteRenderer>();
            if (_spriteRenderer != null)
            {
                return true;
            }

            return false;
        }

        private void SetMaterialDirty()
        {
            if (_graphic == null)
            {
                return;
            }

            _graphic.SetMaterialDirty();

            if (_mask == null || !_graphic.enabled)
            {
                return;
            }

            // Inside a Mask, toggling enabled off and on rebuilds the graphic so the new shader
            // value shows; a disabled graphic is left off.
            _graphic.enabled = false;
            _graphic.enabled = true;
        }

        #endregion
    }

    public static class TweenExtensions
    {
        public static Tweener DoAmount(this GrayscaleEffect grayscale, float targetAmount, float duration)
        {
            // SetTarget ties the tween to this component, so DOTween can find or kill it by
            // target.
            return DOTween.To(() => grayscale.Amount, value => grayscale.Amount = value, targetAmount, duration).SetTarget(grayscale);
        }
    }
}
