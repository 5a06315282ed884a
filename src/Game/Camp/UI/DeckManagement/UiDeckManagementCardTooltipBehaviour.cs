/*
 * Card detail tooltip for deck management. Show makes the object active, renders the card, its
 * experience and its info, and sets button visibility, the upgrade effect and arrow tween, and the
 * fade of the _useless overlay. The render is kept as a closure so a language change re-renders
 * the same card. Button clicks go to the UpgradeClick and AssignClick fields as they stand at
 * click time. Hide clears those fields before raising OnHide.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using Terminus.Game.Camp.UI.Card;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.Game.Camp;
using Terminus.Extensions;

using Debug = UnityEngine.Debug;

namespace Terminus.Game.Camp.UI.DeckManagement
{
	public sealed class UiDeckManagementCardTooltipBehaviour : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private UiDeckManagementCardBehavior _card;
		[SerializeField]
		private UiCardInfoView _cardInfo;
		[SerializeField]
		private Button _upgradeButton;
		[SerializeField]
		private Button _assignButton;
		[SerializeField]
		Button[] _closeButtons;
		[SerializeField]
		UiSliderCycledEffect _upgradeEffect;
		[SerializeField]
		Transform _upgradeArrowTransform;
		[SerializeField]
		UiCardExpirienceView _expirience;
		[SerializeField]
		CanvasGroup _useless;

		/// <summary>
		/// Holds the arrow tween so the next Show can kill it.
		/// </summary>
		Sequence _upgradeSequence = null;

		/// <summary>
		/// Callers assign these after Show, because Hide clears them, except OnHide.
		/// </summary>
		public Action UpgradeClick;
		public Action AssignClick;
		public Action OnHide;

		/// <summary>
		/// Re-renders the last card shown. It is set by Show and cleared by Hide.
		/// </summary>
		Action _onLanguageChange;

		public Button AssignButton
		{
			get
			{
				return _assignButton;
			}
		}

		public Button UpgradeButton
		{
			get
			{
				return _upgradeButton;
			}
		}

		public RectTransform UpgradeButtonArrow
		{
			get
			{
				return _upgradeArrowTransform.GetComponent<RectTransform>();
			}
		}

		public RectTransform TagsRoot
		{
			get
			{
				return _cardInfo.TagsRoot;
			}
		}

		public RectTransform AttackTypeRoot
		{
			get
			{
				return _card.AttackTypeRoot;
			}
		}

		public RectTransform CategoryRoot
		{
			get
			{
				return _card.CategoryRoot;
			}
		}

		/// <summary>
		/// Builds a placeholder level 1 card that cannot be upgraded. The inner Show has already
		/// faded the overlay with its default of false, so this fade applies the requested value.
		/// </summary>
		public void Show(string technicalName, bool assignButtonVisible = false, bool upgradeButtonVisible = false, bool isUseless = false)
		{
			var card = new CardState()
			{
				Id = "Invalid",
				TechnicalName = technicalName,
				Level = 1
			};
			Show(card, false, assignButtonVisible, upgradeButtonVisible);
			if (_useless != null)
			{
				_useless.DOFade(isUseless ? 1.0f : 0.0f, 0.25f)
					.SetEase(Ease.OutSine);
			}
		}
		public void Show(CardState card, bool canUpgrade, bool assignButtonVisible, bool upgradeButtonVisible = true, bool isUseless = false)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			// Captures card and canUpgrade, so later language changes redraw this same card.
			_onLanguageChange = () =>
			{
				_card.Show(card, canUpgrade, false, true);
				if (_expirience != null)
				{
					_expirience.Show(card);
				}
				_cardInfo.Show(card);
			};
			_onLanguageChange.Call();
			if (_assignButton != null)
			{ 
				_assignButton.SetActive(assignButtonVisible);
			}
			if (_upgradeButton != null)
			{
				_upgradeButton.SetActive(upgradeButtonVisible);
			}
			if (_upgradeEffect != null)
			{
				_upgradeEffect.enabled = canUpgrade;
			}
			// Any running arrow tween is killed first, so repeated Show calls never leave two
			// sequences driving the arrow, and a card that can't upgrade leaves it still.
			if (_upgradeSequence != null)
			{
				_upgradeSequence.Kill();
				_upgradeSequence = null;
			}
			if (canUpgrade && _upgradeArrowTransform != null)
			{
				_upgradeSequence = _upgradeArrowTransform
					.DOUpgradeTween();
			}
			// Subscribed once however often Show runs, and unsubscribed when destroyed.
			UiMessageBus.LanguageChanged.Receive -= OnLanguageChanged;
			UiMessageBus.LanguageChanged.Receive += OnLanguageChanged;
			if (_useless != null)
			{
				_useless.DOFade(isUseless ? 1.0f : 0.0f, 0.25f)
					.SetEase(Ease.OutSine);
			}
		}

		private void OnLanguageChanged()
		{
			_onLanguageChange.Call();
		}

		public void Hide()
		{
			// The listeners added in Awake stay attached, so clearing these fields is what stops
			// clicks from reaching the old callers.
			_onLanguageChange = null;
			UpgradeClick = null;
			AssignClick = null;
			gameObject.Hide();
			OnHide.Call();
		}

		/// <summary>
		/// Wires the buttons once. Each listener reads its field when clicked, so replacing the
		/// delegates later needs no rewiring.
		/// </summary>
		private void Awake()
		{
			_upgradeButton?.onClick.AddListener(() =>
			{
				UpgradeClick.Call();
			});
			_assignButton?.onClick.AddListener(() =>
			{
				AssignClick.Call();
			});
			_closeButtons.ForEach((closeButton) =>
			{
				closeButton.onClick.AddListener(Hide);
			});
			// The overlay starts hidden and never blocks clicks, even when Show fades it in.
			if (_useless != null)
			{
				_useless.blocksRaycasts = false;
				_useless.alpha = 0.0f;
			}
		}

		private void OnDestroy()
		{
			UiMessageBus.LanguageChanged.Receive -= OnLanguageChanged;
		}

		/// <summary>
		/// A click that reaches the tooltip itself closes it.
		/// </summary>
		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			Hide();
		}
	}
}
