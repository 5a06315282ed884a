/*
 * Works like the grayscale effect but with a configurable shader: the material is built from
 * ShaderPath, with Whiten and Grayscale as ready values. The target is the object's
 * MaskableGraphic, else its Selectable's target graphic, else its SpriteRenderer, and the
 * component disables itself on enable if none exists. LateUpdate creates the material on first use
 * and sends Amount to _EffectAmount only when it changes. Disabling resets the shader amount to 0,
 * and destroying frees the material.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Utility
{
    public sealed class ShaderEffectAmount : MonoBehaviour
    {
        /// <summary>
        /// Read once, when LateUpdate first builds the material, so changing it later does not
        /// affect an existing material.
        /// </summary>
        public string ShaderPath;
        public const string Whiten = "Terminus/UI/Whiten";
        public const string Grayscale = "Terminus/UI/Grayscale";
        
        [Range(0, 1)]
        public float Amount;

        private float _oldAmount = float.NaN;

        private MaskableGraphic _graphic;
        private Mask _mask;
        private Material _material;
        private SpriteRenderer _spriteRenderer;

        private void OnEnable()
        {
            if (!IsRendererPresent())
            {
                enabled = false;
            }

            // Clearing the cached value makes the next LateUpdate resend Amount, including after
            // OnDisable set the shader to 0.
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
            _material = new Material(Shader.Find(ShaderPath));
            // FindTarget runs again here, so the material goes to whatever target the object has
            // when the material is first built.
            FindTarget();

            if (_graphic != null)
            {
                _graphic.material = _material;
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

            // Reached only when no MaskableGraphic was found, so a SpriteRenderer alongside a
            // graphic does not get the material.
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

            // With a Mask above the graphic, toggling enabled rebuilds it, so the masked copy of
            // the material picks up the new value.
            _graphic.enabled = false;
            _graphic.enabled = true;
        }
    }

    public static class ShaderEffectAmountTweenExtensions
    {
        public static Tweener DoAmount(this ShaderEffectAmount effect, float targetAmount, float duration)
        {
            return DOTween.To(() => effect.Amount, value => effect.Amount = value, targetAmount, duration).SetTarget(effect);
        }
    }
}
