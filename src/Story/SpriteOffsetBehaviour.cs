/*
 * Scrolls a material's _OffsetX and _OffsetY properties, both in play mode and in the editor.
 * Update advances OffsetAmount by OffsetSpeed per second. LateUpdate writes the wrapped amount,
 * scaled by OffsetScale and negated, to a private copy of the renderer's material, but only when
 * the amount or the scale changed.
 */
using UnityEngine;

namespace Terminus.Story
{
    [ExecuteInEditMode]
    public sealed class SpriteOffsetBehaviour : MonoBehaviour
    {
        public const string PropertyNameX = "_OffsetX";
        public const string PropertyNameY = "_OffsetY";
        
        public float OffsetAmount;
        public Vector2 OffsetScale = new Vector2(1.0f, 0.0f);
        public float OffsetSpeed;

        private Material _material;

        private float _oldOffsetAmount;
        private Vector2 _oldOffsetScale;
        private Renderer _renderer;

        private Renderer Renderer
        {
            get
            {
                if (_renderer == null) {
                    _renderer = GetComponent<Renderer>();
                }

                // Works on a copy of the shared material, so other renderers using it are not
                // scrolled.
                if (_material == null && _renderer.sharedMaterial != null) {
                    _material = Instantiate(_renderer.sharedMaterial);
                    _renderer.material = _material;
                }

                return _renderer;
            }
        }

        private void Update()
        {
            OffsetAmount += Time.deltaTime * OffsetSpeed;
        }

        private void LateUpdate()
        {
            if (_oldOffsetAmount.Equals(OffsetAmount) && _oldOffsetScale.Equals(OffsetScale))
                return;

            if (Renderer == null || _material == null)
                return;

            // Example: OffsetAmount 2.75 with scale (1, 0) wraps to 0.75, which sets X to -0.75
            // and Y to 0.
            var offset = -OffsetScale * ClampOffsetAmount(OffsetAmount);
            _material.SetFloat(PropertyNameX, offset.x);
            _material.SetFloat(PropertyNameY, offset.y);

            _oldOffsetAmount = OffsetAmount;
            _oldOffsetScale = OffsetScale;
        }

        private void OnValidate()
        {
            _renderer = null;
            _material = null;
            // NaN differs from any real amount or scale, so the next LateUpdate looks up the
            // renderer and material again and rewrites both properties.
            _oldOffsetAmount = float.NaN;
            _oldOffsetScale = new Vector2(float.NaN, float.NaN);
            Update();
        }

        private static float ClampOffsetAmount(float value)
        {
            // Casting truncates toward zero, so negative amounts keep their sign: -1.25 becomes
            // -0.25.
            var integer = (int)value;
            return value - integer;
        }
    }
}
