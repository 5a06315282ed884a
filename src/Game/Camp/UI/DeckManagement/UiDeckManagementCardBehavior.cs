/*
 * Drives one card tile in deck management: title, portrait, level, rarity frames, unit and attack
 * type, stats, an upgrade badge, a new-card notification, an availability tint and a useless
 * overlay, plus focus, shake and level-up animations. Every Show overload ends in ShowCard, which
 * runs text, upgrade, availability, rarity and uselessness in a fixed order. The tween for each
 * effect is kept in a field and killed before it is replaced, so repeated Show calls do not stack
 * animations. Materials passed to InitFx are used only if they are set before availability is
 * shown.
 */
using System;
using System.Collections.Generic;

namespace Terminus.Game.Camp.UI.DeckManagement
{
    using AssetsManagement;
    using Core;
    using Core.Configs;
    using DG.Tweening;
    using UnityEngine.EventSystems;
    using Extensions;
    using I2.Loc;
    using Project.Configs;
    using SaveLoad;
    using UI;
    using Unity;
    using UnityEngine;
    using UnityEngine.UI;
    using Utility;

    public sealed class UiDeckManagementCardBehavior : MonoBehaviour, IPointerClickHandler
    {
        #region SerializeFields

        [SerializeField]
        private Localize _titleText;
        [SerializeField]
        private Image _portraitImage;
        [SerializeField]
        private Localize _levelLocalize;
        [SerializeField]
        private List<UiRarityView> _rarityViews;
        [SerializeField]
        private UiUnitTypeView _unitType;
        [SerializeField]
        private UiUnitAttackTypeView _attackType;
        [SerializeField]
        private GameObject _upgradeIconGameObject;
        [SerializeField]
        private GameObject _upgradeBackgroundGameObject;
        [SerializeField]
        private GameObject _commonBackgroundGameObject;
        [SerializeField]
        private UiUnitStatsView _stats;
        [SerializeField]
        private GameObject _enableOnFocus;
        [SerializeField]
        private GameObject _disableOnFocus;
        [SerializeField]
        private CanvasGroup _white;
        [SerializeField]
        private CanvasGroup _useless;
        [SerializeField]
        private GameObject _levelPanel;
        [SerializeField]
        private UiSwitchBehaviour _amountSwitch;
        [SerializeField]
        private bool _bypassGrayscaleEffect;
        [SerializeField]
        private GameObject _notify;
        [SerializeField]
        private Animator _frameAnimator;
        #endregion

        /// <summary>
        /// Shows the focus-only objects and hides the unfocused ones, or the reverse. Setting the
        /// current value again returns early, so nothing is shown twice.
        /// </summary>
        public bool IsFocused
        {
            get => _isFocused;
            set
            {
                if (_isFocused == value)
                {
                    return;
                }
                if (_enableOnFocus != null)
                {
                    _enableOnFocus.SetVisible(value);
                }
                if (_disableOnFocus != null)
                {
                    _disableOnFocus.SetVisible(!value);
                }
                _isFocused = value;
            }
        }

        /// <summary>
        /// Write-only; fades the useless overlay fully in or out over 0.25 s, killing any fade
        /// still running.
        /// </summary>
        public bool IsUseless
        {
            set
            {
                _useless.DOKill();
                _useless.DOFade(value ? 1.0f : 0.0f, 0.25f).SetEase(Ease.OutQuint);
            }
        }

        public string Id => Card?.Id;
        public CardState Card { get; private set; }
        public string TechnicalName => Card?.TechnicalName;
        /// <summary>
        /// Looked up from config on every read.
        /// </summary>
        public CardPresetCategory Category => ConfigDataProvider.GetCategory(TechnicalName);
        public CanvasGroup White => _white;

        public RectTransform AttackTypeRoot => _attackType.GetComponent<RectTransform>();

        /// <summary>
        /// Set by ShowIsAvailable and read by ShowRarity to decide whether a frame animation plays.
        /// </summary>
        public bool IsAvailable { get; private set; }

        /// <summary>
        /// Write-only; hands the cache to the stats and attack-type views.
        /// </summary>
        public UnitsCache UnitsCache
        {
            set
            {
                _stats.UnitsCache = value;
                _attackType.UnitsCache = value;
            }
        }

        private UiColorEffects _effect;
        private Material _availableMaterial;
        private Material _unavailableMaterial;

        /// <summary>
        /// Fetched or added on first use; ShowIsAvailable relies on _effect staying null until a
        /// tint is actually needed.
        /// </summary>
        private UiColorEffects Effect => _effect != null ? _effect : (_effect = gameObject.GetOrAddComponent<UiColorEffects>());

        public RectTransform CategoryRoot => _unitType.GetComponent<RectTransform>();

        #region Tween

        private bool _isFocused;
        private Sequence _shakeSequence;
        private Sequence _upgradeSequence;
        private Sequence _notifySequence;
        /// <summary>
        /// Frame animation picked by ShowRarity, null for an unavailable card; OnEnable plays it
        /// again.
        /// </summary>
        private string _frameAnimationName;

        #endregion

        public event Action<UiDeckManagementCardBehavior, PointerEventData> Click;

        public void SetClick(Action<UiDeckManagementCardBehavior, PointerEventData> onClick)
        {
            // Plain assignment, so it replaces any earlier subscribers.
            Click = onClick;
        }

        /// <summary>
        /// Optional materials that ShowIsAvailable swaps onto the colour effect by availability; a
        /// null material leaves the current one in place.
        /// </summary>
        public void InitFx(Material availableMaterial, Material unavailableMaterial)
        {
            _availableMaterial = availableMaterial;
            _unavailableMaterial = unavailableMaterial;
        }

        public void Show(CardState card, bool canUpgrade, bool isUseless = false, bool isAvailable = true)
        {
            Card = card;
            _stats.Show(Card);
            ShowCard(canUpgrade, isUseless, isAvailable);
            // Of the overloads, only this one updates the new-card notification and hides the
            // amount switch.
            ShowIsNew(card.IsNew);
            if (_amountSwitch)
            {
                _amountSwitch.SetActive(false);
            }
        }

        public void Show(Unit unit)
        {
            // Wraps the unit in a CardState with the id "Invalid" so that Card, Id and
            // TechnicalName resolve; the stats view is given the unit itself.
            Card = new CardState
            {
                Id = "Invalid",
                TechnicalName = unit.techName,
                Experience = 0,
                Level = unit.level,
                IsNew = false,
            };
            _stats.Show(unit);
            ShowCard(canUpgrade: false, isUseless: false, isAvailable: true);
        }

        public void Show(string cardTechnicalName, int level = 1, GameState game = null, bool isAvailable = true, bool isUseless = false)
        {
            // Uses the same "Invalid" id; upgradeability is checked against the game only when one
            // is passed, and is false otherwise.
            var card = new CardState { Id = "Invalid", TechnicalName = cardTechnicalName, Experience = 0, Level = level, IsNew = false };
            bool canUpgrade = game != null && CampGameLogic.CanUpgrade(card, game);
            Show(card, canUpgrade, isUseless, isAvailable);
        }

        /// <summary>
        /// Order matters: ShowIsAvailable sets IsAvailable before ShowRarity reads it to choose the
        /// frame animation.
        /// </summary>
        private void ShowCard(bool canUpgrade, bool isUseless, bool isAvailable)
        {
            ShowText();
            ShowCanUpgrade(canUpgrade);
            ShowIsAvailable(isAvailable);
            ShowRarity(ConfigDataProvider.GetRarity(Card.TechnicalName));
            ShowUselessImmediate(isUseless);
        }

        /// <summary>
        /// The amount switch is optional, and Show(CardState) hides it again.
        /// </summary>
        public void ShowAmount(int amount)
        {
            if (_amountSwitch)
            {
                _amountSwitch.SetActive(true);
                _amountSwitch.ShowAmount(amount);
            }
        }

        private void ShowUselessImmediate(bool isUseless)
        {
            if (_useless == null)
            {
                return;
            }

            _useless.DOKill();
            _useless.alpha = isUseless ? 1.0f : 0.0f;
        }

        /// <summary>
        /// An available card with no colour effect yet returns early, so no component is added just
        /// to show the default look. An unavailable card gets brightness 0.45 and greyscale 1,
        /// unless _bypassGrayscaleEffect keeps greyscale at 0.
        /// </summary>
        private void ShowIsAvailable(bool isAvailable)
        {
            IsAvailable = isAvailable;
            if (isAvailable && _effect == null)
            {
                return;
            }

            float brightness = isAvailable ? 0f : 0.45f;
            int greyscale = 0;
            if (!_bypassGrayscaleEffect)
            {
                greyscale = isAvailable ? 0 : 1;
            }

            var m = isAvailable ? _availableMaterial : _unavailableMaterial;
            if (m != null)
            {
                Effect.SetOverrideMaterial(m);
            }
            Effect.SetImmediate(greyscale, brightness);
        }

        /// <summary>
        /// Clears the name/level cache first, so the same card is redrawn in the new language.
        /// </summary>
        public void OnLanguageChanged()
        {
            _lastTechnicalName = null;
            ShowText();
        }

        private string _lastTechnicalName;
        private int _lastLevel;
        /// <summary>
        /// Skips all work when the name and level match the last drawn values; OnLanguageChanged
        /// clears the cached name to force a redraw.
        /// </summary>
        private void ShowText()
        {
            var technicalName = Card.TechnicalName;
            var level = Card.Level;
            if (_lastTechnicalName == technicalName && _lastLevel == level)
            {
                return;
            }
            _lastTechnicalName = technicalName;
            _lastLevel = level;

            _titleText.ShowCardTitle(technicalName);
            _unitType.Show(technicalName);
            _attackType.Show(technicalName, level);
            _portraitImage.ShowCardImage(technicalName);
            TextParam.SetValueParam(_levelLocalize, level);
        }

        private void ShowRarity(Rarity rarity)
        {
            _rarityViews.ForEach(v => v.Rarity = rarity);
            if (_frameAnimator == null)
            {
                return;
            }
            _frameAnimationName = IsAvailable ? CardFrameAnimationUtility.GetAnimationName(rarity) : null;
            // Plays only while the animator's object is active; otherwise OnEnable plays the
            // stored name later.
            if (_frameAnimator.gameObject.activeSelf && _frameAnimator.gameObject.activeInHierarchy)
            {
                PlayFrameAnimation();
            }
        }

        private void ShowCanUpgrade(bool canUpgrade)
        {
            _upgradeBackgroundGameObject.SetActive(canUpgrade);
            _upgradeIconGameObject.SetActive(canUpgrade);
            _commonBackgroundGameObject.SetActive(!canUpgrade);

            // Kills the previous pulse and resets the icon scale, so a repeated Show neither
            // stacks tweens nor leaves the icon at an in-between scale.
            if (_upgradeSequence != null)
            {
                _upgradeSequence.Kill();
                _upgradeSequence = null;
            }

            _upgradeIconGameObject.transform.localScale = Vector3.one;
            if (canUpgrade)
            {
                _upgradeSequence = _upgradeIconGameObject.transform.DOUpgradeTween();
            }
        }

        /// <summary>
        /// Loops a small wobble until StopShake is called and turns focus on. With duration 0.2 the
        /// steps are 0.05 s to +1°, 0.1 s to -1° and 0.05 s back to 0°, so one cycle lasts 0.2 s.
        /// </summary>
        [ContextMenu("Shake")]
        public void StartShake()
        {
            const float duration = 0.2f;
            float durationQuarter = duration / 4;
            float durationHalf = duration / 2;
            const int angle = 1;

            // Stops any running shake first, so two sequences never rotate the card at once.
            StopShake(immediate: true);
            IsFocused = true;

            _shakeSequence = DOTween.Sequence()
                .Append(transform.DOLocalRotate(new Vector3(0, 0, angle), durationQuarter))
                .Append(transform.DOLocalRotate(new Vector3(0, 0, -angle), durationHalf))
                .Append(transform.DOLocalRotate(new Vector3(0, 0, 0), durationQuarter))
                .SetLoops(-1);
        }

        /// <summary>
        /// Kills the shake without completing it and clears focus, then rotates to zAngle either
        /// instantly or over 0.1 s.
        /// </summary>
        public void StopShake(float zAngle = 0, bool immediate = false)
        {
            if (_shakeSequence != null)
            {
                _shakeSequence.Kill(complete: false);
                _shakeSequence = null;
            }
            if (IsFocused)
            {
                IsFocused = false;
            }
            if (immediate)
            {
                transform.localRotation = Quaternion.Euler(0, 0, zAngle);
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, 0, zAngle), duration: 0.1f);
            }
        }

        /// <summary>
        /// Scales up to 1.2 over 0.5 s while every child graphic shows at double colour. It then
        /// scales back to 1 over 0.5 s while the colours tween back to their saved values, about 1
        /// s in all.
        /// </summary>
        [ContextMenu("LevelUp")]
        public void DOLevelUp()
        {
            var graphics = GetComponentsInChildren<Graphic>();
            float duration = 0.5f;
            var sequence = DOTween.Sequence()
                .Append(transform.DOScale(1.2f, duration));

            var originalColors = new Color[graphics.Length];
            for (int i = 0; i < graphics.Length; i++)
            {
                originalColors[i] = graphics[i].color;
                // Colours are doubled at once, before the sequence starts; the joined tweens below
                // restore them.
                graphics[i].color *= 2;
            }

            sequence.Append(transform.DOScale(1, duration));
            for (int i = 0; i < graphics.Length; i++)
            {
                // Join runs each colour tween alongside the scale-down appended just before.
                sequence.Join(graphics[i].DOColor(originalColors[i], duration));
            }
        }

        /// <summary>
        /// Puts the focus objects and the white overlay into their unfocused state without
        /// animation.
        /// </summary>
        private void Awake()
        {
            if (_enableOnFocus != null)
            {
                _enableOnFocus.SetVisibleImmediate(false);
            }
            if (_disableOnFocus != null)
            {
                _disableOnFocus.SetVisibleImmediate(true);
            }
            if (_white != null)
            {
                _white.HideImmediate();
            }
        }

        /// <summary>
        /// Replays the stored frame animation each time the card becomes active, because ShowRarity
        /// skips playing on an inactive card.
        /// </summary>
        private void OnEnable()
        {
            if (_frameAnimator == null)
            {
                return;
            }
            PlayFrameAnimation();
        }

        private void PlayFrameAnimation()
        {
            _frameAnimator.PlayFrameAnimation(_frameAnimationName);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Click.Call(this, eventData);
        }

        /// <summary>
        /// Returns the card to its default look for reuse, without tweens. The focus field is
        /// written directly, so the IsFocused setter's early return cannot skip the object updates
        /// below.
        /// </summary>
        public void ResetToDefaults()
        {
            _isFocused = false;
            if (_enableOnFocus != null)
            {
                _enableOnFocus.SetVisibleImmediate(false);
            }
            if (_disableOnFocus != null)
            {
                _disableOnFocus.SetVisibleImmediate(true);
            }
            if (_white != null)
            {
                _white.HideImmediate();
            }
            if (_effect != null)
            {
                // With _bypassGrayscaleEffect set, greyscale is left alone, just as
                // ShowIsAvailable never applies greyscale in that case.
                if (!_bypassGrayscaleEffect)
                {
                    _effect.SetGreyscaleAmountImmediate(0);
                }
                _effect.SetDarkenAmountImmediate(0);
            }
            if (_notify)
            {
                _notify.SetActive(false);
            }
            ShowUselessImmediate(false);
        }

        /// <summary>
        /// Does nothing when there is no notify object or it is already in the requested state, so
        /// the pulse is not restarted.
        /// </summary>
        public void ShowIsNew(bool isNew)
        {
            if (!_notify)
            {
                return;
            }
            if (_notify.activeSelf == isNew)
            {
                return;
            }

            _notify.SetActive(isNew);

            if (_notifySequence != null)
            {
                _notifySequence.Kill();
                _notifySequence = null;
            }
            if (!isNew)
            {
                return;
            }

            // The scale is reset before a new pulse starts, so the pulse begins from normal size.
            _notify.transform.localScale = Vector3.one;
            _notifySequence = _notify.transform.DOUpgradeTween();
        }

        /// <summary>
        /// Marks the colour effect for refresh, adding the component first if it is missing.
        /// </summary>
        public void SetFxDirty()
        {
            Effect.SetDirty();
        }
    }
}
