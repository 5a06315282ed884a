/*
 * Holds a bar value as a normalized fraction, maps it to and from a configurable min/max range,
 * and lets subclasses render it. The Value setter normalizes through Range, stores the fraction,
 * then clamps a copy to 0–1 and renders it only while the object is active in the hierarchy. One
 * subclass fills a radial image and rotates a thumb; the other scrubs a frozen animator state.
 * OnValidate and OnEnable re-render the stored fraction.
 */
using Terminus.Core.Helper;
using Terminus.Core.Helper.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Unity
{
    public abstract class UIBarBehaviour : MonoBehaviour
    {
        [SerializeField] float _minValue;
        [SerializeField] float _maxValue = 1f;

        public Range<float> Range
        {
            get { return new Range<float>(_minValue, _maxValue); }
            set
            {
                _minValue = value.Min;
                _maxValue = value.Max;
            }
        }

        public float Value
        {
            get { return Range.Denormalize(_value); }
            set
            {
                _value = Range.Normalize(value);
                SetValuePrivate(_value);
            }
        }

        /// <summary>
        /// Stored unclamped; only the copy passed to SetValue is clamped.
        /// </summary>
        [SerializeField, Range(0, 1)] float _value;

        protected abstract void SetValue(float value);

        void SetValuePrivate(float value)
        {
            value = Mathf.Clamp01(value);
            // Inactive objects skip rendering, so the stored fraction has to be pushed again when
            // the object is enabled.
            if (gameObject.activeInHierarchy == false) return;
            SetValue(value);
        }

        protected virtual void OnValidate()
        {
            SetValuePrivate(_value);
        }
    }

    public sealed class UIRadialBarWithThumbRotationBehaviour : UIBarBehaviour
    {
        [SerializeField] Image _filledImage;
        [SerializeField] Image _thumbImage;

        void Awake()
        {
            _filledImage.type = Image.Type.Filled;
        }

        protected override void SetValue(float value)
        {
            _filledImage.fillAmount = value;
            // For example, 0.25 gives fillAmount 0.25 and a thumb rotated 90 degrees about Z.
            _thumbImage.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(0, 360, value));
        }
    }

    [ExecuteInEditMode]
    public sealed class UIAnimatorBarBehaviour : UIBarBehaviour
    {
        [SerializeField] Animator _animator;

        AnimatorStateInfo _stateInfo;

        void Awake()
        {
            if (_animator == null) _animator = GetComponent<Animator>();
            _stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            // Speed 0 freezes the state, so the bar position comes only from the normalized time
            // passed to Play.
            _animator.speed = 0;
            _animator.Play(_stateInfo.fullPathHash, 0);
        }

        void OnEnable()
        {
            // Round-trips the current value to render the fraction, which was skipped while the
            // object was inactive.
            Value = Value;
        }

        protected override void SetValue(float value)
        {
            _animator.Play(_stateInfo.fullPathHash, 0, value);
        }
    }
}
