using UnityEngine;
using System.Collections.Generic;

namespace Terminus.Extensions
{
    public static class ColorExtensions
    {
        #region Color

        /// <summary>
        ///     Create new color out of existing with new alpha value
        /// </summary>
        /// <param name="c"></param>
        /// <param name="a">Alpha value to set new color to</param>
        /// <returns>New color with new alpha value and old color channels</returns>
        public static Color WithAlpha(this Color c, float a)
        {
            // Only alpha is replaced; r, g and b are copied as they are, with no clamping.
            return new Color(c.r, c.g, c.b, a);
        }

        /// <summary>
        ///     Create a new color out of an existing, with optionally changed channels
        /// </summary>
        public static Color With(this Color c, float? r = null, float? g = null, float? b = null, float? a = null)
        {
            // A null argument keeps the old channel, while an explicit 0f sets it, so pass null
            // rather than zero to leave a channel alone.
            return new Color(r ?? c.r, g ?? c.g, b ?? c.b, a ?? c.a);
        }

        /// <summary>
        ///     Set alpha for all sprites in list
        /// </summary>
        /// <param name="spriteRenderers"></param>
        /// <param name="alpha"></param>
        public static void SetAlpha(this IList<SpriteRenderer> spriteRenderers, float alpha)
        {
            for(int i = 0; i < spriteRenderers.Count; i++)
            {
                // Every element must be non-null; one null renderer throws and leaves the later
                // ones unchanged.
                spriteRenderers[i].SetAlpha(alpha);
            }
        }

        /// <summary>
        ///     Set the sprite's alpha value in the rgba color, keeps all other values intact
        /// </summary>
        /// <param name="spriteRenderer"></param>
        /// <param name="alpha"></param>
        public static void SetAlpha(this SpriteRenderer spriteRenderer, float alpha)
        {
            // Color is a struct, so the changed copy has to be assigned back to the renderer to
            // take effect.
            spriteRenderer.color = spriteRenderer.color.WithAlpha(alpha);
        }

        public static void SetAlpha(this CanvasRenderer canvasRenderer, float alpha)
        {
            // Reads the current colour and writes it back with only alpha changed.
            canvasRenderer.SetColor(canvasRenderer.GetColor().WithAlpha(alpha));
        }

        /// <summary>
        ///     Create a new color with all channels clamped
        /// </summary>
        /// <param name="c"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static Color Clamp(this Color c, float min, float max)
        {
            // Each channel, alpha included, is clamped on its own to the same range.
            return new Color(Mathf.Clamp(c.r, min, max), Mathf.Clamp(c.g, min, max), Mathf.Clamp(c.b, min, max), Mathf.Clamp(c.a, min, max));
        }

        /// <summary>
        ///     Create a new color with all channels clamped between 0 and 1
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Color Clamp01(this Color c)
        {
            return Clamp(c, 0f, 1f);
        }

        /// <summary>
        ///     Converts Color32 (rgba 0 - 255) to a Color
        /// </summary>
        public static Color ToColor(this Color32 c)
        {
            // Maps each byte to 0..1, e.g. 128 / 255 ≈ 0.502, and 255 becomes exactly 1.
            const float maxByte = 255f;
            return new Color
            {
                a = c.a / maxByte,
                r = c.r / maxByte,
                g = c.g / maxByte,
                b = c.b / maxByte
            };
        }

        #endregion
    }
}
