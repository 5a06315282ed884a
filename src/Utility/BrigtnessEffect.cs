/*
 * Pushes one brightness value to every UI Graphic under this object through a shared material
 * built from the Terminus/UI/Brightness shader. OnEnable gathers the graphics and the masks above
 * them once, assigns the material and resets the cached value. LateUpdate then updates the shader
 * only when Brightness has changed, and makes the graphics and masks rebuild.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Utility
{
    public sealed class BrigtnessEffect : MonoBehaviour
    {
        #region Public

        public float Brightness;

        #endregion

        #region Private API

        private Graphic[] _graphics;
        private Mask[] _masks;
        private Material _material;
        private float _oldBrightness = float.NaN;

        private void OnEnable()
        {
            if (_graphics == null)
            {
                _graphics = GetComponentsInChildren<Graphic>();
            }

            if (_masks == null)
            {
                _masks = GetComponentsInChildren<Mask>().Where(m => _graphics.Any(g => g.transform.IsChildOf(m.transform))).ToArray();
            }

            if (_material == null)
            {
                _material = new Material(Shader.Find("Terminus/UI/Brightness"));
            }

            foreach (var c in _graphics)
            {
                c.material = _material;
            }

            // NaN makes the next LateUpdate reapply Brightness, because a numeric Brightness never
            // equals it.
            _oldBrightness = float.NaN;
        }

        private void LateUpdate()
        {
            if (_oldBrightness.Equals(Brightness))
            {
                return;
            }

            _material.SetFloat("_EffectAmount", Brightness);

            _oldBrightness = Brightness;

            foreach (var g in _graphics)
            {
                g.SetMaterialDirty();
            }

            // Turning each enabled Mask off and on again makes it rebuild with the changed
            // material; disabled masks stay off.
            foreach (var m in _masks.Where(m => m.enabled))
            {
                m.enabled = false;
                m.enabled = true;
            }
        }

        #endregion
    }
}
