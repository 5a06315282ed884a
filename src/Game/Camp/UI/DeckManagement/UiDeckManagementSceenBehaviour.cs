using System.Collections.Generic;
using System.Linq;
using Terminus.Extensions;
using Terminus.Game.SaveLoad;
using Terminus.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Terminus.Game.Camp.UI.DeckManagement
{
	/// <summary>
	/// The deck management screen: the units deck in its slots, the other cards in the collection
	/// with a count per category filter, and the tooltip of a clicked card.
	/// </summary>
	public sealed class UiDeckManagementSceenBehaviour : MonoBehaviour
	{
		[SerializeField] private UiDeckManagementCardBehavior _cardTemplate;
		[SerializeField] private Transform _unitsDeckRoot;
		[SerializeField] private Transform _collectionRoot;
		[SerializeField] private List<UiDeckManagementFilterView> _filters;
		[SerializeField] private UiDeckManagementCardTooltipBehaviour _tooltip;

		private readonly List<UiDeckManagementCardBehavior> _cards = new List<UiDeckManagementCardBehavior>();
		private readonly UnitsCache _unitsCache = new UnitsCache();
		private ComponentFactory<UiDeckManagementCardBehavior> _cardsFactory;

		public GameState Game { get; private set; }

		public void Show(GameState game, bool needOpen)
		{
			Game = game;
			_cardsFactory.Recycle(_cards);

			var deck = game.UnitsDeck.Select(id => game.Cards.Find(c => c.Id == id)).Where(c => c != null).ToList();
			deck.ForEach(card => ShowCard(card, _unitsDeckRoot));
			var collection = game.Cards.Where(c => !deck.Contains(c)).ToList();
			collection.ForEach(card => ShowCard(card, _collectionRoot));

			_filters.ForEach(filter => filter.Amount = collection.Count(c => ConfigDataProvider.GetCategory(c.TechnicalName).ToString() == filter.Category));

			if (needOpen)
			{
				gameObject.Show();
			}
			else
			{
				gameObject.ShowImmediate();
			}
		}

		private void ShowCard(CardState card, Transform root)
		{
			var view = _cardsFactory.Create(root);
			view.UnitsCache = _unitsCache;
			view.Show(card, CampGameLogic.CanUpgrade(card, Game));
			view.SetClick(OnCardClick);
			_cards.Add(view);
		}

		private void OnCardClick(UiDeckManagementCardBehavior view, PointerEventData eventData)
		{
			_tooltip.Show(view.Card, CampGameLogic.CanUpgrade(view.Card, Game), assignButtonVisible: true);
		}

		private void Awake()
		{
			_cardsFactory = _cardTemplate.CreateFactory();
			_cardTemplate.SetActive(false);
		}
	}
}
