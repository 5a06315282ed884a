/*
 * Builds the battle hand from inactive unit and support templates, animates dealing the cards in,
 * and turns card taps into selection events. Focus, selection and card highlight each go through
 * Switch, so at most one card carries each flag. A card highlight and a unit highlight clear each
 * other, and each also clears the matching last-card or last-unit entry in the scene context. One
 * of two tooltips is open at a time, chosen by card kind or by the unit's side of the ground. Init
 * must run before cards are dealt. Playing a card slides the rest of the hand along, and damage to
 * the player's hero flashes a red overlay.
 */
namespace Terminus.Game.Unity {
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using DG.Tweening;
	using Terminus.Core;
	using Terminus.Core.Effects;
	using Terminus.Core.Helper;
	using Terminus.Core.Helper.Extensions;
	using Terminus.Extensions;
	using Terminus.Game.Battle.UI;
	using Terminus.Game.Messages;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class GameHud : MonoBehaviour {
        [SerializeField] private GameObject _unitsRoot = null;
	    [SerializeField] private GameObject _unitTemplate = null;
	    [SerializeField] private GameObject _itemsRoot = null;
	    [SerializeField] private GameObject _itemTemplate = null;
	    [SerializeField] private Button _done = null;
		[SerializeField] private Button _settingsButton = null;
		[SerializeField] private UIUseCardBase _cardUseTemplate = null;
		[SerializeField] private UiBattleCardTooltipBehaviour _topTooltip = null;
        [SerializeField] private UiBattleCardTooltipBehaviour _bottomTooltip = null;
		[SerializeField] private Button _winButton = null;
        [SerializeField] private Image _redImage = null;

        [Space]
        [SerializeField] private GameObject _cellsLegendRoot = null;
        [SerializeField] private Button _cellsLegendCloseButton = null;
        
        /// <summary>
        /// The open tooltip, either _topTooltip or _bottomTooltip, or null when none is shown;
        /// IsShowingTooltip reads it.
        /// </summary>
        UiBattleCardTooltipBehaviour _tooltip;

        /// <summary>
        /// _clickable, when not null, lets taps through for that one card only; DisableCards points
        /// it at the support template's component, which no dealt copy equals, so every tap is
        /// ignored.
        /// </summary>
        GameHudUnitCard _focused, _selected, _highlight, _clickable;
        Unit _highlightedUnit;
        /// <summary>
        /// Set once the player closes the cells legend; while true, highlighting a unit card no
        /// longer opens it. _cellsLegendIsVisible keeps Show and Hide from being called twice in a
        /// row.
        /// </summary>
        bool _cellsLegendIsClosed;
        bool _cellsLegendIsVisible;

        /// <summary>
        /// Seconds: each dealt card flies for MoveCardToHandTime, and each one starts
        /// MoveCardToHandPause after the one before it.
        /// </summary>
        const float MoveCardToHandTime = 1.2f;
        const float MoveCardToHandPause = 0.2f;

        /// <summary>
        /// Hero-damage feedback tween; it is killed before a new one starts so punches and fades
        /// never overlap.
        /// </summary>
        Sequence _sequence;
        
        public GameObject ItemsRoot => _itemsRoot;
        public GameObject UnitsRoot => _unitsRoot;
		public Button SettingsButton => _settingsButton;
		public Button SkipTurnButton => _done;
        
		public event Action EndTurn;
		public event Action<GameHudUnitCard> UnitCardSelected;
		public event Action<GameHudUnitCard> SupportCardSelected;
		public event Action CardsGiven;
		public event Action CardApplied;

        public UiBattleCardTooltipBehaviour Tooltip => _tooltip;
        
        /// <summary>
        /// Needs the legend root to have at least one child; the first child's RectTransform is
        /// returned.
        /// </summary>
        public RectTransform CellsLegendRoot => _cellsLegendRoot.transform.GetChild(0).GetComponent<RectTransform>();
        public bool CellsLegendIsClosed {
            get => _cellsLegendIsClosed;
            set => _cellsLegendIsClosed = value;
        }

        public bool IsShowingTooltip => _tooltip != null;
        /// <summary>
        /// One-shot flag: the next DOCardsDispatch reads it, resets it and skips the deal
        /// animation.
        /// </summary>
        public bool IsCardsDispatchImmediate { get; set; }

        /// <summary>
        /// Templates are deactivated so that lookups which skip inactive objects leave them out,
        /// and clones made later come out active only when Instantiate turns them on.
        /// </summary>
        public void Init() {
            _done.onClick.AddListener(OnEndTurn);
            _unitTemplate.SetActive(false);
            _itemTemplate.SetActive(false);
            _topTooltip.HideImmediate();
            _bottomTooltip.HideImmediate();
            _redImage.GetOrAddComponent<CanvasGroup>().HideImmediate().SetActive(false);
        }

		/// <summary>
		/// Listeners get null to drop any selection from the last round; cards are then darkened
		/// from the match's remaining use counts.
		/// </summary>
		public void BeginRound() {
		    UnitCardSelected.Call(null);
		    SupportCardSelected.Call(null);
			SetCanUseUnits(SceneManager.Match.unitCardCanUseCount > 0);
			SetCanUseSupport(SceneManager.Match.supportCardCanUseCount > 0);
			_done.interactable = true;
		}

		public void OnEndRound() {
	        _done.interactable = false;
	        OnGroundClick();
		}

	    /// <summary>
	    /// Destroys every dealt card in both hands and keeps the two templates.
	    /// </summary>
	    public void RemoveAllCards() {
            _unitsRoot.GetComponentsInChildren<GameHudUnitCard>()
                .Select(c => c.gameObject)
                .Except(_unitTemplate)
                .ForEach(go => go.Destroy());
            _itemsRoot.GetComponentsInChildren<GameHudUnitCard>()
                .Select(c => c.gameObject)
                .Except(_itemTemplate)
                .ForEach(go => go.Destroy());
	    }

		/// <summary>
		/// ToArray runs each lazy Populate iterator to its end, so every card exists and the layout
		/// rebuild after the loop has run before DOCardsDispatch reads the final positions.
		/// onFinished runs before CardsGiven.
		/// </summary>
		public void ShowGiven(
            IList<UnitCard> unitCards, IList<UnitCard> supportCards, 
            Team ownerTeam, Action onFinished = null) 
        {
		    DOCardsDispatch(
                PopulateUnits(unitCards, ownerTeam).ToArray(), 
		        PopulateSupports(supportCards, ownerTeam).ToArray(),
		        () => {
                    onFinished.Call();
                    CardsGiven.Call();
		        }
            );
		}

		/// <summary>
		/// Picks the tooltip by where the unit stands across the ground bounds: with bounds 0 to
		/// 10, x = 4 normalizes to 0.4 and uses the top tooltip, while x = 8 gives 0.8 and uses the
		/// bottom one.
		/// </summary>
		public void ShowTooltip(Unit unit) {
		    var range = unit.team.match.ground.Bounds;
		    var tooltip = new Range<float>(range.Min.x, range.Max.x).Normalize(unit.pos.x) <= 0.5f ? _topTooltip : _bottomTooltip;
		    ShowTooltip(tooltip);
		    tooltip.Show(unit);
		    SetHighlighted(unit);
            SetHighlighted((GameHudUnitCard)null);
            FMODUnity.RuntimeManager.PlayOneShot("event:/ui/tac/ui_tac_window_open_05");
		}
		
		/// <summary>
		/// Unit cards use the top tooltip and support cards the bottom one; any unit highlight is
		/// cleared first.
		/// </summary>
		public void ShowTooltip(UnitCard card, bool isUnit) {
            var tooltip = isUnit ? _topTooltip : _bottomTooltip;
            SetHighlighted((Unit)null);
		    ShowTooltip(tooltip);
		    tooltip.Show(card);
		}

	    /// <summary>
	    /// The tapped card is hidden at once; later cards slide into place, then the hidden card is
	    /// destroyed and all selection is reset. A separate use animation starts at the card's
	    /// position and calls action, then CardApplied, when it finishes. The zero-length interval
	    /// makes the joined slides start after the first interval: with MoveCardAnimTime 1, the
	    /// slides run from 0.4 s to 0.9 s.
	    /// </summary>
	    public void ShowCardApply(UnitCard card, Action action) {
            var awaitSign = DOTween.Sequence()
                .AppendInterval(_cardUseTemplate.MoveCardAnimTime*0.4f)
                .AppendInterval(0f);
            HideTooltip();
            var parent = ConfigDataProvider.IsUnit(card.techName) ? _unitsRoot : _itemsRoot;
            var view = parent.GetComponentsInChildren<GameHudUnitCard>().First(c => c.Card == card);
            view.HideImmediate();
            // Both templates are removed from the set; the cards are ordered by sibling index,
            // which is their order in the hand.
            var toShift = view.GetParent<GameHudUnitCard>().GetComponentsInChildren<GameHudUnitCard>()
                .Except(_unitTemplate.GetComponent<GameHudUnitCard>())
                .Except(_itemTemplate.GetComponent<GameHudUnitCard>())
                .OrderBy(c => c.transform.GetSiblingIndex());
            toShift.ForEach(c => {
                // Only cards after the removed one move, each to the position of the child just
                // before it: removing index 1 of 4 sends index 2 to slot 1 and index 3 to slot 2.
                if (c.transform.GetSiblingIndex() <= view.transform.GetSiblingIndex()) {
                    return;
                }
                var move = c.transform.parent.GetChild(c.transform.GetSiblingIndex() - 1);
                awaitSign.Join(c.transform.DOMove(move.position, 0.5f, false).SetEase(Ease.OutQuint));
            });
            awaitSign.AppendCallback(() => {
                view.gameObject.Destroy();
                OnGroundClick();
		    });
            _cardUseTemplate.Instantiate(card.techName, card.level, view.transform.position)
                .ShowUseAniamtion(() => {
                    action.Call();
                    CardApplied.Call();
                });
		}

		public void SetCanUseUnits(bool canUse) {
			SetCanUse(canUse, true);
		}

		public void SetCanUseSupport(bool canUse) {
			SetCanUse(canUse, false);
		}

		/// <summary>
		/// Returns the first card with that name in the units hand, or null if there is none.
		/// </summary>
		public GameHudUnitCard GetUnitCardView(string technicalName) {
			return _unitsRoot.GetComponentsInChildren<GameHudUnitCard>()
				.FirstOrDefault(c => c.TechnicalName == technicalName);
		}

		/// <summary>
		/// Same lookup as GetUnitCardView, but in the supports hand.
		/// </summary>
		public GameHudUnitCard GetSupportCardView(string technicalName) {
			return _itemsRoot.GetComponentsInChildren<GameHudUnitCard>()
				.FirstOrDefault(c => c.TechnicalName == technicalName);
		}
		
		public void DisableCards() {
		    _clickable = _itemTemplate.GetComponent<GameHudUnitCard>();
		}

		public void EnableCards() {
		    SetClickable(null);
		}

		public void SetClickable(GameHudUnitCard card) {
		    _clickable = card;
		}
		
		/// <summary>
		/// A card stays lit only when the round still allows this kind of card and the card's own
		/// CanUse passes; with canUse false every card of that kind is darkened.
		/// </summary>
		void SetCanUse(bool canUse, bool isUnit) {
			var rootObject = isUnit ? _unitsRoot : _itemsRoot;
			var template = isUnit ? _unitTemplate : _itemTemplate;
			rootObject.GetComponentsInChildren<GameHudUnitCard>()
				.Except(template.GetComponent<GameHudUnitCard>())
				.ForEach(c => {
					c.IsDarken = !(canUse && c.CanUse());
				});
		}

        public void SetFocused(GameHudUnitCard card) {
			Switch(ref _focused, card, (c, v) => { c.IsFocused = v; });
		}

		/// <summary>
		/// Highlighting a card clears any unit highlight. The cells legend opens only for unit
		/// cards that are not yet shown and have not been closed by the player. Passing null closes
		/// the legend if it is showing.
		/// </summary>
		public void SetHighlighted(GameHudUnitCard card) {
            Switch(ref _highlight, card, (c, v) => { c.IsHighlighted = v; });
            if (card != null) {
                SetHighlighted((Unit)null);
                SceneManager.Context.LastUnit = null;
                if (ConfigDataProvider.IsUnit(card.TechnicalName) && !CellsLegendIsClosed && !_cellsLegendIsVisible) {
                    _cellsLegendIsVisible = true;
                    _cellsLegendRoot.Show();
                }
            } else {
                if (_cellsLegendIsVisible) {
                    _cellsLegendIsVisible = false;
                    _cellsLegendRoot.Hide();
                }
            }
		}

		public void SetSelected(GameHudUnitCard card) {
            FMODUnity.RuntimeManager.PlayOneShot("event:/ui/ui_popup_click");
            Switch(ref _selected, card, (c, v) => { c.IsSelected = v; });
		}

		/// <summary>
		/// Resets the HUD to its idle state: tooltip closed, nothing highlighted or selected.
		/// </summary>
		public void OnGroundClick() {
            FMODUnity.RuntimeManager.PlayOneShot("event:/ui/tac/ui_tactics_click_common_14");
            HideTooltip();
            SetHighlighted((GameHudUnitCard) null);
            SetHighlighted((Unit) null);
		    SetSelected(null);
		}

        /// <summary>
        /// Does nothing when no tooltip is open, so the close sound plays only once.
        /// </summary>
        public void HideTooltip() {
            if (_tooltip == null) {
                return;
            }
            FMODUnity.RuntimeManager.PlayOneShot("event:/ui/tac/ui_tac_window_close_01");
            SceneManager.Context.LastUnit = null;
		    _tooltip.Hide(null, true);
            _tooltip = null;
            SetHighlighted((Unit) null);
            SetHighlighted((GameHudUnitCard) null);
        }
        
        /// <summary>
        /// Heroes get no info icon toggled. Giving the unit that is already highlighted returns at
        /// once, so the card highlight and last card are left alone.
        /// </summary>
        public void SetHighlighted(Unit unit) {
		    if (unit == _highlightedUnit) {
		        return;
		    }
		    if (_highlightedUnit != null && !_highlightedUnit.isHero) {
                SceneManager.GroundView.GetUnitView(_highlightedUnit).InfoIcon.Hide();
		    }
		    _highlightedUnit = unit;
		    if (_highlightedUnit != null) {
		        if (!unit.isHero) {
		            SceneManager.GroundView.GetUnitView(_highlightedUnit).InfoIcon.Show();
		        }
		        SetHighlighted((GameHudUnitCard)null);
                SceneManager.Context.LastCard = null;
		    }
        }

        /// <summary>
        /// Switching tooltips hides the old one first. OnClose is set again on each open, so
        /// closing from the tooltip itself resets highlights and both context entries.
        /// </summary>
        private void ShowTooltip(UiBattleCardTooltipBehaviour tooltip) {
            if (_tooltip == tooltip) {
                return;
            }
            if (_tooltip != null) {
                _tooltip.Hide(null, false);
            }
            _tooltip = tooltip;
            _tooltip.OnClose = () => {
                HideTooltip();
                SetHighlighted((Unit) null);
                SetHighlighted((GameHudUnitCard) null);
                SceneManager.Context.LastCard = null;
                SceneManager.Context.LastUnit = null;
            };
            _tooltip.Show();
            FMODUnity.RuntimeManager.PlayOneShot("event:/ui/tac/ui_tac_window_open_05");
        }

        /// <summary>
        /// While _clickable is set, taps on any other card are dropped.
        /// </summary>
        private void OnSupportButtonClick(GameHudUnitCard card) {
		    if (_clickable != null && card != _clickable) {
		        return;
		    }
			SupportCardSelected.Call(card);
		}

		private void OnUnitButtonClick(GameHudUnitCard card) {
		    if (_clickable != null && card != _clickable) {
		        return;
		    }
			UnitCardSelected.Call(card);
		}

		private void OnEndTurn() {
			EndTurn.Call();
		}

		/// <summary>
		/// Moves a flag from one card to another: the old card gets false and the new one true.
		/// Passing the current card again does nothing, and null only clears the flag.
		/// </summary>
		static void Switch(ref GameHudUnitCard current, GameHudUnitCard next, Action<GameHudUnitCard, bool> setProperty) {
			if (current == next) {
				return;
			}

			if (current != null) {
				setProperty(current, false);
			}

			current = next;
			if (current != null) {
				setProperty(current, true);
			}
		}

		/// <summary>
		/// Lazy iterator: each card is created only when enumerated, and the layout is rebuilt once
		/// after the last card. Darkening here checks only the card's own CanUse, not the round's
		/// allowance.
		/// </summary>
		private IEnumerable<GameHudUnitCard> PopulateSupports(IList<UnitCard> cards, Team ownerTeam) {
			foreach (UnitCard card in cards) {
				GameObject cardObject = Instantiate(_itemTemplate, _itemsRoot.transform);

				GameHudUnitCard hudCard = cardObject.GetComponent<GameHudUnitCard>();
				hudCard.Show(card, ownerTeam);
				hudCard.Trigger.EventTapBegin = (trigger, data) => { OnSupportButtonClick(hudCard); };
				hudCard.IsDarken = !hudCard.CanUse();
				yield return hudCard;
			}
			
			LayoutRebuilder.ForceRebuildLayoutImmediate(_itemsRoot.GetComponent<RectTransform>());
		}

		private IEnumerable<GameHudUnitCard> PopulateUnits(IList<UnitCard> cards, Team ownerTeam) {
			foreach (UnitCard card in cards) {
				GameObject cardObject = Instantiate(_unitTemplate, _unitsRoot.transform);

				GameHudUnitCard hudCard = cardObject.GetComponent<GameHudUnitCard>();
				hudCard.Show(card, ownerTeam);
				hudCard.Trigger.EventTapBegin = (trigger, data) => { OnUnitButtonClick(hudCard); };
				hudCard.IsDarken = !hudCard.CanUse();
				yield return hudCard;
			}
			
			LayoutRebuilder.ForceRebuildLayoutImmediate(_unitsRoot.GetComponent<RectTransform>());
		}

		/// <summary>
		/// The clone is activated because the template is inactive. Local scale is forced to 1
		/// after parenting.
		/// </summary>
		private static GameObject Instantiate(GameObject prefab, Transform parent) {
			GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.SetParent(parent);
			go.SetActive(true);
			go.transform.localScale = Vector3.one;

			return go;
		}

		/// <summary>
		/// Unit cards enter from a point at the top centre of the units root and support cards from
		/// its bottom centre, both using the units root's size. Cards start MoveCardToHandPause
		/// apart, and supports continue after the units: 3 units start at 0, 0.2 and 0.4 s, and 2
		/// supports at 0.6 and 0.8 s. Each card flies for 1.2 s, so the deal ends at 2.0 s.
		/// </summary>
		private void DOCardsDispatch(IList<GameHudUnitCard> unitCards, IList<GameHudUnitCard> itemsCards, Action onComplete = null) {

		    // No animation runs: the cards stay where the layout placed them and onComplete runs
		    // at once.
		    if (IsCardsDispatchImmediate) {
		        IsCardsDispatchImmediate = false;
		        onComplete.Call();
		        return;
		    }

		    var prefab = _unitTemplate.GetComponent<GameHudUnitCard>();
		    var parent = _unitsRoot;
		    var cards = unitCards;
		    var parentSize = parent.GetComponent<RectTransform>().rect.size;
		    var seq = DOTween.Sequence();
		    // Half the card template's height is added above the rect's full height.
		    var showPoint = new Vector2(parentSize.x / 2f, parentSize.y)
		              + new Vector2(0, prefab.GetComponent<RectTransform>().rect.height / 2f);

            for (var i = 0; i < cards.Count; i++) {
                var card = cards[i];
                var action = DOMove(card, parent, showPoint);
                seq.Insert(i * MoveCardToHandPause, action);
		    }
            
            var cardsOffset = cards.Count;
            prefab = _itemTemplate.GetComponent<GameHudUnitCard>();
            parent = _itemsRoot;
            cards = itemsCards;
		    showPoint = new Vector2(parentSize.x / 2f, 0)
		              - new Vector2(0, prefab.GetComponent<RectTransform>().rect.height / 2f);

            for (var i = 0; i < cards.Count; i++) {
                var card = cards[i];
                var action = DOMove(card, parent, showPoint);
                seq.Insert(MoveCardToHandPause * (cardsOffset + i), action);
			}

            seq.Play().OnComplete(() => { onComplete.Call();});
		}

	    /// <summary>
	    /// The laid-out position and scale are recorded as targets, then the card jumps to
	    /// startPosition at 80% scale with its face hidden. It sits under the unit template's
	    /// parent while moving and goes back under parent at the end of the frame after the tween.
	    /// </summary>
	    private Sequence DOMove(GameHudUnitCard card, GameObject parent, Vector2 startPosition) {
	        card.ShowCardFace(false);
	        var rectTransform = card.transform;
	        rectTransform.SetParent(_unitTemplate.transform.parent);
	        card.GetOrAddComponent<CanvasGroup>();

	        var oldPos = rectTransform.position;
	        var oldScale = rectTransform.localScale;

	        rectTransform.position = startPosition;
	        rectTransform.localScale = oldScale * 0.8f;
	        
	        Sequence flip = DOTween.Sequence();
	        Sequence sequence = DOTween.Sequence();
	        // The card starts turned 180° and turns to 90° in 0.6 s, where the face is switched
	        // on, then turns to 0° in 0.6 s; the flip lasts as long as the flight.
	        flip.AppendCallback(() => rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0)));
	        flip.Append(rectTransform.DORotate(new Vector3(0, 90, 0), 0.6f));
	        flip.AppendCallback(() => card.ShowCardFace(true));
	        flip.Append(rectTransform.DORotate(new Vector3(0, 0, 0), 0.6f));

	        return sequence.Join(flip)
	            .Join(rectTransform.DOMoveX(oldPos.x, MoveCardToHandTime))
	            .Join(rectTransform.DOMoveY(oldPos.y, MoveCardToHandTime).SetEase(Ease.OutQuint))
	            .Join(rectTransform.DOScale(oldScale, MoveCardToHandTime))
	            .SetEase(Ease.InOutCubic)
	            .AppendCallback(() => { Execute.OnEndOfFrame(() => {
					rectTransform.SetParent(parent.transform);
				});});
	    }

        /// <summary>
        /// After the legend close button is pressed, it stays closed for the rest of the HUD's life
        /// unless CellsLegendIsClosed is reset from outside.
        /// </summary>
        void Awake() {
	        if (_winButton != null) {
	            _winButton.SetActive(false);
	        }

	        _cellsLegendCloseButton.onClick.SetListener(() => {
	            _cellsLegendIsClosed = true;
	            if (_cellsLegendIsVisible) {
	                _cellsLegendIsVisible = false;
	                _cellsLegendRoot.Hide();
	            }
            });
            _cellsLegendRoot.HideImmediate();

            _topTooltip.HideImmediate().SetActive(false);
            _bottomTooltip.HideImmediate().SetActive(false);
            _redImage.HideImmediate().SetActive(false);
        }

        /// <summary>
        /// Listeners are cleared before being added, so enabling the HUD again does not add the
        /// settings handler twice; OnDisable removes both subscriptions.
        /// </summary>
        void OnEnable() {
            _settingsButton.onClick.RemoveAllListeners();
            _settingsButton.onClick.AddListener(UiMessageBus.Settings.Send);

            UiMessageBus.UnitStatChange.Receive += OnUnitStatChange;
        }
        
        /// <summary>
        /// Reacts only to a negative change on the hero of match.team1. The red overlay appears at
        /// full alpha and fades over 0.15 s while the hero effect punches for 0.25 s. Afterwards
        /// the overlay is deactivated and _sequence is cleared.
        /// </summary>
        void OnUnitStatChange(ModificationParam change, int delta) {
            if (change.target.isHero && change.target.team.match.team1 == change.target.team && delta < 0) {
                var cg = _redImage.GetOrAddComponent<CanvasGroup>();
                cg.alpha = 1f;
                cg.SetActive(true);
                var fx = SceneManager.GetUnitViewByUnit(change.target).uiUnitBar.PlayerHeroFxRoot.transform;
                fx.localScale = Vector3.one;
                // Each axis gets its own random punch size between 1.1 and 1.25, so every hit
                // looks slightly different.
                var scale = new Vector3(UnityEngine.Random.Range(1.1f, 1.25f), UnityEngine.Random.Range(1.1f, 1.25f), 1f);
                _sequence?.Kill();
                _sequence = DOTween.Sequence()
                    .Append(fx.DOPunchScale(scale, 0.25f, 10, 1f))
                    .Join(cg.DOFade(0, 0.15f).SetEase(Ease.InQuint))
                    .AppendCallback(() => {
                        cg.SetActive(false);
                        _sequence = null;
                    });
            }
        }

        void OnDisable() {
            _settingsButton.onClick.RemoveAllListeners();
            UiMessageBus.UnitStatChange.Receive -= OnUnitStatChange;
        }
    }
}
