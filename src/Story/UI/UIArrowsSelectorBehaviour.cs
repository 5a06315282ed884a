/*
 * A numeric selector with previous and next arrows and one marker button per value from MinValue
 * to MaxValue. Every change goes through the Value setter, which syncs _oldValue, refreshes the
 * views and raises ValueChanged when the number differs. LateUpdate routes direct edits to the
 * serialized _value through that same setter. Markers are built on the first refresh.
 */
using System;
using System.Collections.Generic;
using Terminus.Core.Helper;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Story.UI
{
    public sealed class UIArrowsSelectorBehaviour : MonoBehaviour
    {
        public event Action ValueChanged;

        public int Value
        {
            get { return _value; }
            set
            {
                // Stores any number as given; the range only decides which arrows are
                // interactable.
                var valueChanged = _value != value;
                _value = value;
                // Syncing _oldValue stops LateUpdate from calling the setter again for the same
                // value.
                _oldValue = value;
                ShowValue();

                if (valueChanged) {
                    ValueChanged.Call();
                }
            }
        }

        public int MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public Range<int> Range
        {
            get { return new Range<int>(_minValue, _maxValue); }
        }

        [Header("Settings")]
        [SerializeField]
        public bool _fillMode;
        [SerializeField]
        private int _maxValue = Int32.MaxValue;
        [SerializeField]
        private int _minValue = Int32.MinValue;
        private List<Button> _markerButtons = new List<Button>();
        [SerializeField]
        private Button _markerButton;
        [SerializeField]
        private Transform _markerSeparator;
        private List<Transform> _markerSeparators = new List<Transform>();

        [SerializeField]
        private Button _nextButton;
        private int _oldValue;
        [Header("Controls")]
        [SerializeField]
        private Button _prevButton;
        [SerializeField]
        private int _value;

        private void Awake()
        {
            _prevButton.onClick.AddListener(() => Value--);
            _nextButton.onClick.AddListener(() => Value++);
        }

        private void LateUpdate()
        {
            // Catches _value changed without the setter, for example from the Inspector, and
            // replays it so views and listeners update.
            if (_oldValue != _value) {
                Value = _value;
            }
        }

        private void ShowValue()
        {
            if (this.IsDestroyed())
                return;

            // Markers are created only once, so later changes to MinValue or MaxValue do not
            // rebuild them.
            if (_markerButtons.Count == 0) {
                CreateViews();
            }

            UpdatePageMarkersButtonsInteractable();
            UpdateButtonsInteractable();
        }

        public void CreateViews()
        {
            var range = Range;
            // Both ends are included, so a range of 1..3 creates three markers and three
            // separators.
            for (var i = range.Min; i <= range.Max; i++) {
                // Copied each iteration so every marker's click handler sets its own value.
                var value = i;
                var button = Instantiate(_markerButton);
                button.transform.SetParent(_markerButton.transform.parent);
                // After SetParent the clone is the last child. Index childCount - 2 moves it just
                // before the previously last child, so clones pile up in order ahead of it.
                button.transform.SetSiblingIndex(button.transform.parent.childCount - 2);
                button.onClick.AddListener(() => Value = value);
                button.SetActive(true);
                _markerButtons.Add(button);

                var separator = Instantiate(_markerSeparator);
                separator.transform.SetParent(_markerSeparator.transform.parent);
                separator.SetSiblingIndex(separator.parent.childCount - 2);
                separator.SetActive(true);
                _markerSeparators.Add(separator);
            }
        }

        private void UpdateButtonsInteractable()
        {
            var value = Value;
            var range = Range;
            if (_prevButton != null) {
                _prevButton.interactable = value > range.Min;
            }
            
            if (_nextButton != null) {
                _nextButton.interactable = value < range.Max;
            }
        }

        private void UpdatePageMarkersButtonsInteractable()
        {
            var value = Value;
            var range = Range;
            for (var i = 0; i < _markerButtons.Count; i++) {
                var num = i + range.Min;
                // Marker i stands for Min + i, and the current value's marker is disabled. For
                // example, Min 1 and value 3 disable index 2.
                _markerButtons[i].interactable = num != value;
                if (_fillMode)
                {
                    // In fill mode, markers up to and including the value show the template's
                    // disabled sprite; the others show its normal sprite.
                    _markerButtons[i].image.sprite = num <= value ? _markerButton.spriteState.disabledSprite : _markerButton.image.sprite;
                }
            }
        }
    }
}
