/*
 * Shows one experience card for a card category: its title, big category portrait, a points
 * indicator chosen by whether the category matches, and an amount. When the amount is zero or
 * less, the card turns grey and dark. Increment and Decrement change the amount, return the new
 * value and animate the tint, while the Show overloads apply the tint immediately. Clicks go to a
 * single Click handler that SetClick replaces.
 */
namespace Terminus.Game.Camp.UI.DeckManagement
{
    using System;
    using AssetsManagement;
    using Core;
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

    public sealed class UiDeckExperienceCardBehaviour : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Serializable pairing of an id with a sprite, for lists filled in the inspector.
        /// </summary>
        [Serializable]
        public class KeyValueHelper
        {
            public String id;
            public Sprite sprite;
        }

        public CardPresetCategory Category { get; private set; }
        public int Amount { get; private set; }

        public bool MatchCategory { get; private set; }

        /// <summary>
        /// Whichever child of the points switch is currently shown.
        /// </summary>
        public GameObject PointsRoot => _pointsSwitch.Active;

        [SerializeField]
        private Localize _titleText;
        [SerializeField]
        private Image _portraitImage;

        [SerializeField]
        private Localize _amountText;

        [SerializeField]
        private UiSwitchBehaviour _pointsSwitch;

        [SerializeField]
        private UiColorEffects _colorEffects;

        public event Action<UiDeckExperienceCardBehaviour, PointerEventData> Click;

        public void Show(CardPresetCategory category, int amount, bool matchCategory)
        {
            Category = category;
            Amount = amount;
            MatchCategory = matchCategory;
            Show();
        }

        public void SetClick(Action<UiDeckExperienceCardBehaviour, PointerEventData> onClick)
        {
            // Plain assignment, so it replaces every earlier subscriber rather than adding one.
            Click = onClick;
        }
        private void Show()
        {
            _titleText.SetTerm($"DeckManagement/Emblem/{Category}");
            _portraitImage.SetSprite(AssetsProvider.GetCardCategoryBig(Category.ToString()));

            // Switch index 0 when the category does not match, 1 when it does.
            _pointsSwitch.Show(!MatchCategory ? 0 : 1);
            ShowAmount();

            // Applied immediately on display, so a reused card does not fade from its previous
            // tint.
            UpdateAmountEffect(immediate: true);
        }

        /// <summary>
        /// Returns the new amount; nothing here stops it going below zero, and the tint treats any
        /// such value as unavailable.
        /// </summary>
        public int Decrement()
        {
            Amount--;
            ShowAmount();
            UpdateAmountEffect();
            return Amount;
        }

        public int Increment()
        {
            Amount++;
            ShowAmount();
            UpdateAmountEffect();
            return Amount;
        }

        /// <summary>
        /// An amount above zero clears both effects; zero or less gives greyscale 1 and darkening
        /// 0.2. Running tweens are killed first, so a new target does not compete with an older one
        /// still in progress.
        /// </summary>
        public void UpdateAmountEffect(bool immediate = false)
        {
            bool isAvailable = Amount > 0;
            _colorEffects.DOKill();
            var grey = isAvailable ? 0 : 1;
            var dark = isAvailable ? 0.0f : 0.2f;
            if (immediate)
            {
                _colorEffects.SetGreyscaleAmountImmediate(grey);
                _colorEffects.SetDarkenAmountImmediate(dark);
            }
            else
            {
                _colorEffects.DoGreyscaleAmount(grey).SetEase(Ease.OutCirc);
                _colorEffects.DoDarkenAmount(dark).SetEase(Ease.OutCirc);
            }
        }

        /// <summary>
        /// Copies the category and match flag from another card but starts the amount at 0, so the
        /// copy first shows as unavailable.
        /// </summary>
        public void Show(UiDeckExperienceCardBehaviour other)
        {
            Category = other.Category;
            Amount = 0;
            MatchCategory = other.MatchCategory;
            Show();
        }

        private void ShowAmount()
        {
            // The amount text is optional in the prefab.
            if (_amountText != null)
            {
                TextParam.SetValueParam(_amountText, Amount);
            }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Click.Call(this, eventData);
        }
    }
}
