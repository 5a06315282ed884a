using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Episodes.ComponentModel.Render
{
    /// <summary>
    /// Tints and fades everything its object and children render: each graphic or sprite shows its own
    /// colour times Color. Alpha is Color's alpha.
    /// </summary>
    public sealed class LayerColor : MonoBehaviour
    {
        /// <summary>
        /// The colour each graphic or sprite had when Apply first met it; it stays the base, so
        /// repeated changes never compound.
        /// </summary>
        private readonly Dictionary<Component, Color> _ownColors = new Dictionary<Component, Color>();
        private Color _color = Color.white;

        public Color Color
        {
            get => _color;
            set
            {
                _color = value;
                Apply();
            }
        }

        public float Alpha
        {
            get => _color.a;
            set
            {
                _color.a = value;
                Apply();
            }
        }

        private void Apply()
        {
            // The true argument includes inactive children; a child added later is cached with the
            // colour it shows at that next Apply.
            foreach (var graphic in GetComponentsInChildren<Graphic>(true))
            {
                // Example: a red graphic (1,0,0,1) under Color (1,1,1,0.5) shows (1,0,0,0.5);
                // setting Alpha back to 1 shows (1,0,0,1) again, because the cached red is used,
                // not the faded current colour.
                graphic.color = OwnColor(graphic, graphic.color) * _color;
            }
            foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
            {
                sprite.color = OwnColor(sprite, sprite.color) * _color;
            }
        }

        private Color OwnColor(Component target, Color current)
        {
            if (!_ownColors.TryGetValue(target, out var color))
            {
                _ownColors[target] = color = current;
            }
            return color;
        }
    }
}
