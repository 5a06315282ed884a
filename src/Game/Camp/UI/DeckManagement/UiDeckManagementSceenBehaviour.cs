using System.Collections.Generic;
using System.Linq;
using Terminus.Extensions;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Terminus.Game.Camp.UI.DeckManagement
{
	/// <summary>
	/// The deck management screen: the units deck and the cards deck in their slots, the other cards
	/// in the collection with a count per category filter, and the tooltip of a clicked card.
	/// </summary>
	public sealed class UiDeckManagementSceenBehaviour : MonoBehaviour
	{
		[SerializeField] private UiDeckManagementCardBehavior _cardTemplate;
		[SerializeField] private Transform _unitsDeckRoot;
		[SerializeField] private Transform _cardsDeckRoot;
		[SerializeField] private Transform _collectionRoot;
		[SerializeField] private List<UiDeckManagementFilterView> _filters;
		[SerializeField] private UiDeckManagementCardTooltipBehaviour _tooltip;

		private readonly List<UiDeckManagementCardBehavior> _cards = new List<UiDeckManagementCardBehavior>();
		private readonly UnitsCache _unitsCache = new UnitsCache();
		private ComponentFactory<UiDeckManagementCardBehavior> _cardsFactory;
		private CardState _assignedCard;

		public GameState Game { get; private set; }

		public void Show(GameState game, bool needOpen)
		{
			Game = game;
			_cardsFactory.Recycle(_cards);

			var deck = ShowDeck(game.UnitsDeck, _unitsDeckRoot).Concat(ShowDeck(game.CardsDeck, _cardsDeckRoot)).ToList();
			var collection = game.Cards.Where(c => !deck.Contains(c)).ToList();
			collection.ForEach(card => ShowCard(card, _collectionRoot));

			_filters.ForEach(filter => filter.Amount = collection.Count(c => ConfigDataProvider.GetCategory(c.TechnicalName).ToString() == filter.Category));
			Filter();

			if (needOpen)
			{
				gameObject.Show();
			}
			else
			{
				gameObject.ShowImmediate();
			}
		}

		private List<CardState> ShowDeck(List<string> ids, Transform root)
		{
			var deck = ids.Select(id => Game.Cards.Find(c => c.Id == id)).Where(c => c != null).ToList();
			deck.ForEach(card => ShowCard(card, root));
			return deck;
		}

		private void ShowCard(CardState card, Transform root)
		{
			var view = _cardsFactory.Create(root);
			view.UnitsCache = _unitsCache;
			view.Show(card, CampGameLogic.CanUpgrade(card, Game));
			view.SetClick(OnCardClick);
			_cards.Add(view);
		}

		private List<UiDeckManagementCardBehavior> Views(Transform root) => _cards.Where(view => view.transform.parent == root).ToList();

		private Transform DeckRoot(CardState card) => ConfigDataProvider.IsUnit(card.TechnicalName) ? _unitsDeckRoot : _cardsDeckRoot;

		/// <summary>
		/// With a category toggled on, the collection shows only the cards of the toggled categories.
		/// </summary>
		private void Filter()
		{
			var categories = _filters.Where(filter => filter.Toggle.isOn).Select(filter => filter.Category).ToList();
			Views(_collectionRoot).ForEach(view => view.SetActive(categories.Count == 0 || categories.Contains(view.Category.ToString())));
		}

		private void OnCardClick(UiDeckManagementCardBehavior view, PointerEventData eventData)
		{
			// While the deck's cards shake, a tap on one of them assigns the chosen card; any other
			// tap stops the shaking and shows the tapped card.
			var slots = _cards.Where(slot => slot.IsFocused).ToList();
			slots.ForEach(slot => slot.StopShake());
			if (slots.Contains(view))
			{
				Assign(_assignedCard, view.Card);
				return;
			}

			var card = view.Card;
			// Hide fades the tooltip out and leaves it active, so it is faded in again here.
			_tooltip.gameObject.Show();
			_tooltip.Show(card, CampGameLogic.CanUpgrade(card, Game),
				assignButtonVisible: view.transform.parent == _collectionRoot && Views(DeckRoot(card)).Count > 0, upgradeButtonVisible: false);
			_tooltip.AssignClick = () =>
			{
				_tooltip.Hide();
				_assignedCard = card;
				Views(DeckRoot(card)).ForEach(slot => slot.StartShake());
			};
			if (card.IsNew)
			{
				MessageBus.CardsInfoShown.Send(new NewCardsInfoShownMessageArgs(new[] { card.TechnicalName }));
				_cards.ForEach(other => other.ShowIsNew(other.Card.IsNew));
			}
		}

		/// <summary>
		/// The card takes the slot of the tapped deck card and the deck is sent to the backend.
		/// </summary>
		private void Assign(CardState card, CardState slotCard)
		{
			var isUnit = ConfigDataProvider.IsUnit(card.TechnicalName);
			var deck = isUnit ? Game.UnitsDeck : Game.CardsDeck;
			var slotIndex = deck.IndexOf(slotCard.Id);
			deck[slotIndex] = card.Id;
			(isUnit ? MessageBus.UnitAssignedToSlot : MessageBus.CardAssignedToSlot).Send(new CardAssignedToSlotMessageArgs(card.Id, slotIndex));
			Show(Game, needOpen: false);
		}

		private void Awake()
		{
			_cardsFactory = _cardTemplate.CreateFactory();
			_cardTemplate.SetActive(false);
			_filters.ForEach(filter => filter.Toggle.onValueChanged.AddListener(isOn => Filter()));
		}
	}
}
