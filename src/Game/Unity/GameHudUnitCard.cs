/*
 * Shows one unit card in the game HUD for a given owning team, and drives its overlay objects and
 * darken effect from focus, selection, highlight and darken flags. Show stores the card and team,
 * turns the face up and, for unit, support and action presets, fills the card view, resets the
 * visual state and routes the trigger's pointer enter and exit to IsFocused. Each flag setter
 * returns early when the value is unchanged, so overlays only toggle on real transitions. CanUse
 * depends on Show having set Card first.
 */
using DG.Tweening;
using System;
using Terminus.Core;
using Terminus.Core.Helper.Extensions;
using Terminus.Extensions;
using Terminus.Game.Camp.UI;
using Terminus.Game.Camp.UI.DeckManagement;
using Terminus.Utility;
using UnityEngine;

namespace Terminus.Game.Unity
{
    public class GameHudUnitCard : MonoBehaviour
    {
        public UnitCard Card { get; private set; }

        public Team OwnerTeam { get; private set; }

        public string TechnicalName
        {
            // Null until Show assigns a card, because of the null-conditional access.
            get { return Card?.techName; }
        }
        [SerializeField] UICardView _card;
        [SerializeField] GameObject _enableOnSelect;
        [SerializeField] GameObject _enableOnFocus;
        [SerializeField] GameObject _disableOnFocus;
        [SerializeField] GameObject _enableOnHighlight;
        [SerializeField] UiSwitchBehaviour _cardFaceSwitch;

        [SerializeField] private InputTrigger _trigger;
        public InputTrigger Trigger
        {
            get { return _trigger; }
        }

        bool _isFocused;
        public bool IsFocused
        {
            get { return _isFocused; }
            set
            {
                // A missing overlay only skips the visual; the flag is still updated.
                if (_isFocused == value) return;
                if (_enableOnFocus != null) _enableOnFocus.SetVisible(value);
                // This overlay works the other way round: it is hidden while focused and shown
                // otherwise.
                if (_disableOnFocus != null) _disableOnFocus.SetVisible(!value);
                _isFocused = value;
            }
        }

        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value) return;
                if (_enableOnSelect != null) _enableOnSelect.SetVisible(value);
                _isSelected = value;
            }
        }

        Sequence _upgradeSequence;

        bool _isHighlighted;
        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                if (_isHighlighted == value) return;
                if (_enableOnHighlight != null) _enableOnHighlight.SetVisible(value);
                _isHighlighted = value;
            }
        }

        /// <summary>
        /// Darkening tweens to 0.6 over 0.25 s, and clearing it tweens back to 0 over 0.15 s, both
        /// with OutQuint easing.
        /// </summary>
        private float _darkenAmount = 0.6f;

        bool _isDarken;
        public bool IsDarken
        {
            get { return _isDarken; }
            set
            {
                if (value == _isDarken) return;
                // The colour effect component is added lazily on the first darken change, so cards
                // that are never darkened carry none.
                if (_effect == null) _effect = gameObject.AddComponent<UiColorEffects>();
                if (value == true)
                    _effect.DoDarkenAmount(_darkenAmount, 0.25f).SetEase(Ease.OutQuint);
                else
                    _effect.DoDarkenAmount(0, 0.15f).SetEase(Ease.OutQuint);
                _isDarken = value;
            }
        }

        /// <summary>
        /// Stays null until IsDarken first changes; ResetStateImmediate checks it for that reason.
        /// </summary>
        UiColorEffects _effect;

        public void Show(UnitCard unitCard, Team ownerTeam)
        {
            Card = unitCard;
            OwnerTeam = ownerTeam;
            ShowCardFace(true);

            // For any preset type not listed, only Card, OwnerTeam and the face switch change; the
            // view is not refreshed and no pointer handlers are assigned.
            switch (Card.preset.Type)
            {
                case CardPresetType.Unit:
                    ShowUnit();
                    break;
                case CardPresetType.Support:
                case CardPresetType.Action:
                    ShowSupport();
                    break;

            }
        }

        public void ShowCardFace(bool isFace)
        {
            _cardFaceSwitch.Show(isFace);
        }

        void ShowSupport()
        {
            // Support and action cards are displayed exactly like unit cards.
            ShowUnit();
        }

        void ShowUnit()
        {
            _card.Show(Card.techName, Card.level);

            // Writes the backing fields directly, bypassing the setters' equality guards, so
            // overlays are forced hidden even if the flags already read false.
            ResetStateImmediate();

            // Plain assignment replaces any earlier handler, so showing the card again does not
            // stack pointer callbacks.
            _trigger.EventPointerEnter = OnMouseEnter;
            _trigger.EventPointerExit = OnMouseLeave;
        }

        private void ResetStateImmediate()
        {
            // The flags follow the hidden overlays, so the next select or focus shows them again.
            _isSelected = _isFocused = false;
            if (_enableOnSelect != null) _enableOnSelect.HideImmediate();
            if (_enableOnFocus != null) _enableOnFocus.HideImmediate();
            if (_disableOnFocus != null) _disableOnFocus.ShowImmediate();
            if (_effect != null)
            {
                _isDarken = false;
                _effect.SetDarkenAmountImmediate(0);
            }
        }

        private void OnMouseLeave(InputTrigger obj)
        {
            IsFocused = false;
        }

        private void OnMouseEnter(InputTrigger obj)
        {
            IsFocused = true;
        }

        void Awake()
        {
            _isSelected = false;
            // Hidden instantly but left active, so later SetVisible calls can reveal the overlays.
            if (_enableOnSelect != null) _enableOnSelect.HideImmediate().SetActive(true);
            if (_enableOnHighlight != null) _enableOnHighlight.HideImmediate().SetActive(true);
        }

        public bool CanUse()
        {
            // Card is null before Show, which makes this throw.
            return Card.CanUse(OwnerTeam);
        }
    }
}
