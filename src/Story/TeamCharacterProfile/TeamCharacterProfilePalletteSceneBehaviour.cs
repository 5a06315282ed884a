/*
 * Lays out GameObjects as a looping carousel under this transform, driven by a float CurrentIndex
 * that glides toward the integer TargetIndex. Locate reparents and hides every object, then snaps
 * to a focused index. LateUpdate notices a new TargetIndex and starts a coroutine that moves
 * CurrentIndex around the loop in the IsRight direction. Each layout pass rounds CurrentIndex to a
 * centre object, walks a window of neighbours through a linked list kept in GameObjects order, and
 * sets their position, scale and colour from their fractional slot distance. It hides the rest,
 * and the _old fields let unchanged frames return early.
 */
using System.Collections;
using System.Collections.Generic;
using Terminus.Core.Helper;
using Terminus.Episodes.ComponentModel.Render;
using Terminus.Extensions;
using UnityEngine;
using static Interpolate;
using Range = Terminus.Core.Helper.Range<int>;

namespace Terminus.Story.TeamCharacterProfile
{
    public class TeamCharacterProfilePalletteSceneBehaviour : MonoBehaviour
    {
        public readonly int MinGameObjects = 3;
        /// <summary>
        /// Objects placed by the current layout pass; any object not in it is deactivated at the
        /// end of that pass.
        /// </summary>
        private readonly List<Transform> _affected = new List<Transform>(5);
        /// <summary>
        /// Same order as GameObjects, so neighbour lookups can step outward from the centre node.
        /// </summary>
        private readonly LinkedList<Transform> _transforms = new LinkedList<Transform>();

        /// <summary>
        ///     <para>
        ///         The Value which interpolates from Alpha to Target
        ///     </para>
        /// </summary>
        public float CurrentIndex;

        /// <summary>
        ///     <para>
        ///         The Focused IDX
        ///     </para>
        /// </summary>
        public int TargetIndex;

        private Coroutine _blendValueCoroutine;
        /// <summary>
        /// Last CurrentIndex that was laid out; LateUpdate compares against it to skip frames with
        /// no change.
        /// </summary>
        private float _oldCurrentIndex = float.NaN;

        private int _oldTargetIndex = -1;

        private LayerColor[] _colors;
        private EaseFunction _easeAlpha;
        private EaseFunction _easeColor;
        private EaseFunction _easeScale;
        public float AlphaEaseScale = 1f;
        public EaseType AlphaEaseType;
        public float ColorEaseScale = 1f;
        public EaseType ColorEaseType;
        public float Distance = 2f;

        public GameObject[] GameObjects;

        public bool IsRight;
        public Color MaxColor = Color.white;
        public float MaxScale = 1f;
        public Color MinColor = Color.gray;
        public float MinScale = 0.8f;
        public float ScaleEaseScale = 1f;
        public EaseType ScaleEaseType;

        public ClickZoneHub.BlendSettings ValueBlendSettings;

        public void Locate(int focusedIndex)
        {
            _transforms.Clear();
            _colors = new LayerColor[GameObjects.Length];


            for (var i = 0; i < GameObjects.Length; i++)
            {
                var t = GameObjects[i].transform;
                // Every object starts at the local origin, transparent and inactive until a layout
                // pass places it.
                t.SetParent(transform);
                t.localRotation = Quaternion.identity;
                t.localPosition = Vector3.zero;
                _colors[i] = t.GetOrAddComponent<LayerColor>();
                _colors[i].Alpha = 0f;
                t.SetActive(false);

                _transforms.AddLast(t);
            }

            _oldCurrentIndex = float.NaN;
            _oldTargetIndex = -1;

            // An out-of-range index falls back to the first object.
            if (!GameObjects.IsValidIndex(focusedIndex)) focusedIndex = 0;

            TargetIndex = focusedIndex;
            CurrentIndex = focusedIndex;
            // Marks the new indices as already seen, so the jump is laid out at once and no blend
            // is started.
            ResetOldValues();
        }

        /// <summary>
        /// Lays out the current indices immediately and cancels any running blend, leaving
        /// CurrentIndex where it is.
        /// </summary>
        public void ResetOldValues()
        {
            _oldCurrentIndex = CurrentIndex;
            _oldTargetIndex = TargetIndex;
            SetStates();

            if (_blendValueCoroutine != null)
            {
                StopCoroutine(_blendValueCoroutine);
                _blendValueCoroutine = null;
            }
        }

        /// <summary>
        /// Builds the three ease functions from their types; OnValidate calls this again so
        /// inspector edits take effect.
        /// </summary>
        private void Awake()
        {
            _easeAlpha = EaseStartStop(AlphaEaseType);
            _easeColor = EaseStartStop(ColorEaseType);
            _easeScale = EaseStartStop(ScaleEaseType);
        }

        private void OnValidate()
        {
            Awake();
        }

        private void OnEnable()
        {
            // Each enable re-runs Locate and snaps back to index 0.
            if (GameObjects.Length != 0) Locate(0);
        }

        private void LateUpdate()
        {
            if (GameObjects == null || GameObjects.Length == 0) return;

            if (_oldCurrentIndex.Equals(CurrentIndex) && TargetIndex == _oldTargetIndex) return;

            if (GameObjects.Length == 0) return;

            // Only a TargetIndex change starts a blend; a CurrentIndex change on its own just
            // triggers a new layout.
            if (TargetIndex != _oldTargetIndex)
            {
                if (_blendValueCoroutine != null) StopCoroutine(_blendValueCoroutine);


                float from;
                if (float.IsNaN(CurrentIndex)) from = TargetIndex;
                else from = CurrentIndex;
                // Copy data, do not use the actual value
                var to = TargetIndex;

                // The blend always travels in one fixed direction, +1 when IsRight and -1
                // otherwise, wrapping past the ends if needed.
                _blendValueCoroutine = StartCoroutine(BlendValueCoroutine(from, to, IsRight ? 1 : -1, ValueBlendSettings));
            }

            SetStates();
        }

        /// <summary>
        /// Rounds CurrentIndex to the nearest object, clamped to 0..Count-1, and passes idx -
        /// CurrentIndex as the offset. For example, CurrentIndex 2.3 gives centre 2 and offset
        /// -0.3, so the neighbour at slot +1 gets state 0.7.
        /// </summary>
        private void SetStates()
        {
            var count = GameObjects.Length;

            var max = count - 1;
            var idx = (int) Mathf.Clamp(Mathf.Round(CurrentIndex), 0, max);

            var obj = GameObjects[idx];
            SetStates(obj.transform, idx - CurrentIndex);

            _oldCurrentIndex = CurrentIndex;
            _oldTargetIndex = TargetIndex;
        }

        private void SetStates(Transform focused, float offset = 0f)
        {
            _affected.Clear();

            var r = GetRange(GameObjects.Length);

            // The focused transform must already be in _transforms, which Locate fills.
            var start = _transforms.Find(focused.transform);
            for (var i = r.Min; i < r.Max; i++)
            {
                // Takes the node i steps from the centre through GetLooped; i runs over the
                // half-open window from GetRange.
                var node = start.GetLooped(i);
                SetState(node.Value, i + offset);
                _affected.Add(node.Value);
            }

            for (var i = 0; i < GameObjects.Length; i++)
            {
                var go = GameObjects[i];
                if (!_affected.Contains(go.transform)) go.SetActive(false);
            }
        }

        /// <summary>
        /// The state is the signed slot distance from the centre. Position x is Distance * state,
        /// and z is the clamped absolute state, so outer items sit further back. Scale eases from
        /// MaxScale at 0 to MinScale at one slot. Within one slot the colour blends MaxColor toward
        /// MinColor. Beyond one slot it stays MinColor while alpha eases from 1 toward 0. For
        /// example, state 1.5 with AlphaEaseScale 1 passes 0.5 to the alpha ease.
        /// </summary>
        private void SetState(Transform target, float state)
        {
            var abs = Mathf.Abs(state);
            var scalar = Mathf.Clamp01(abs);

            if (!target.gameObject.activeSelf) target.SetActive(true);


            target.localPosition = (Vector3.right * Distance * state).WithZ(scalar);
            target.localScale = Vector3.Lerp(Vector3.one * MaxScale, Vector3.one * MinScale,
                _easeScale.Invoke(0f, 1f, scalar, 1f) * ScaleEaseScale);

            var layer = target.GetComponent<LayerColor>();
            if (abs >= 1f)
            {
                var a = _easeAlpha.Invoke(1f, 0f, (abs - 1f) * AlphaEaseScale, 1f);
                layer.Color = MinColor.WithAlpha(a);
            }
            else
            {
                layer.Color = Color.Lerp(MaxColor, MinColor, _easeColor.Invoke(0f, 1f, scalar, 1f) * ColorEaseScale);
            }
        }

        /// <summary>
        /// Each frame adds dir * blend * distance to from and wraps the result into [-0.5, Count -
        /// 0.5], so rounding always yields a valid index. At the end it lands exactly on to and
        /// clears its handle. For example, Count 5, from 4, to 1, dir +1 gives distance 2; halfway
        /// the value is 5, which wraps to 0.
        /// </summary>
        private IEnumerator BlendValueCoroutine(float from, float to, float dir, ClickZoneHub.BlendSettings blendSettings)
        {
            // Repeat to first iterations between -0.5 and Count - 0.5


            var elapsedTime = 0f;
            CurrentIndex = from;

            var distance = GetDistance(from, Mathf.RoundToInt(to), dir, GameObjects.Length);

            var ease = blendSettings.EaseFunction;
            // A Time of zero or less skips the loop and jumps straight to to.
            while (elapsedTime < blendSettings.Time)
            {
                yield return null;
                elapsedTime += Time.deltaTime;

                var blend = ease(0, 1f, elapsedTime, blendSettings.Time);

                CurrentIndex = Repeat(from + dir * blend * distance, -.5f, GameObjects.Length - 0.5f, GameObjects.Length);
            }

            CurrentIndex = to;

            _blendValueCoroutine = null;
        }

        /// <summary>
        /// Returns +1 when the target is up to 2 ahead or more than 2 behind, -1 when it is up to 2
        /// behind or more than 2 ahead, and 0 when equal. For example, a diff of 3 gives -1 and a
        /// diff of -3 gives +1.
        /// </summary>
        public static int GetDirection(int targetIndex, float currentIndex)
        {
            var direction = 0;

            var diff = targetIndex - currentIndex;

            if (diff <= 2f && diff > 0 || diff < -2f) direction = 1;

            if (diff >= -2f && diff < 0 || diff > 2f) direction = -1;

            return direction;
        }


        /// <summary>
        /// Half-open slot window [Min, Max) around the centre: two on each side for 5 or more
        /// objects, and -2..1 for four. A count of zero or less throws.
        /// </summary>
        private static Range GetRange(int count)
        {
            if (count >= 5) return new Range(-2, 3);

            switch (count)
            {
                case 4:
                    return new Range(-2, 2);
                case 3:
                    return new Range(-1, 2);
                case 2:
                    return new Range(-1, 1);
                case 1:
                    return new Range(0, 1);
            }

            throw new System.ArgumentOutOfRangeException(nameof(count));
        }

        /// <summary>
        ///     <para>
        ///         Repeat the specified value
        ///     </para>
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Min.</param>
        /// <param name="max">Max.</param>
        /// <param name="len">Length</param>
        public static float Repeat(float value, float min, float max, float len)
        {
            while (value > max) value -= len;

            while (value < min) value += len;

            // Shifts the value by whole multiples of len until it lies within [min, max]; for
            // example, 5.2 with -0.5, 4.5 and 5 becomes 0.2.
            return value;
        }

        /// <summary>
        /// Steps needed to reach to from from on a loop of max items, moving in dir. When to equals
        /// from, either direction returns max, a full lap. For example, from 1 to 3 with dir -1 and
        /// max 5 gives 2 + 1 = 3.
        /// </summary>
        public static float GetDistance(float from, int to, float dir, int max)
        {
            if (dir >= 0)
            {
                if (to > from)
                    return to - from;
                return to + max - from;
            }

            if (to < from) return from - to;
            return Mathf.Abs(to - max) + from;
        }
    }
}
