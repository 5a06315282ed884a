/*
 * Setting Value tweens the shown CurrentValue towards it over _time seconds, and each step of
 * CurrentValue is copied into the fill image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The clock's resource bar: the shown value (CurrentValue) tweens to Value and fills the image.
    /// </summary>
    public sealed class UICardPanelResourceBar : MonoBehaviour
    {
        [SerializeField] private Image _fill = null;
        [SerializeField] private float _time = 0.3f;

        private float _value;
        private float _currentValue;
        private Tween _tween;

        public float Value
        {
            get => _value;
            set
            {
                _value = value;
                // Killing the running tween first stops two tweens writing CurrentValue at once;
                // the new one starts wherever the old one stopped, e.g. shown 0.6 on the way to 1,
                // then Value = 0.5 glides 0.6 to 0.5.
                _tween?.Kill();
                _tween = DOTween.To(() => CurrentValue, v => CurrentValue = v, value, _time);
            }
        }

        public float CurrentValue
        {
            get => _currentValue;
            private set
            {
                _currentValue = value;
                // Without a fill image only the number changes.
                if (_fill != null) _fill.fillAmount = value;
            }
        }
    }
}
