using System;
using Terminus.Core;
using Terminus.Extensions;
using Terminus.Game.Camp.UI.DeckManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Battle.UI
{
    /// <summary>
    /// The info panel of a unit or a card in the battle, drawn by its card info. Its close button calls OnClose.
    /// </summary>
    public sealed class UiBattleCardTooltipBehaviour : MonoBehaviour
    {
        [SerializeField] private Button _closeButton = null;
        [SerializeField] private UiCardInfoView _cardInfo = null;

        public Action OnClose;

        public Unit Unit { get; private set; }
        public UnitCard Card { get; private set; }

        void Awake()
        {
            if (_closeButton != null) _closeButton.onClick.AddListener(() => OnClose.Call());
        }

        public void Show()
        {
            gameObject.Show();
        }

        public void Show(Unit unit)
        {
            Unit = unit;
            Card = null;
            _cardInfo.Show(unit);
        }

        public void Show(UnitCard card)
        {
            Card = card;
            Unit = null;
            _cardInfo.Show(card.techName, card.level);
        }

        /// <summary>
        /// Fades the panel out; a closing hide (deactivate) also turns it off.
        /// </summary>
        public void Hide(Action onComplete, bool deactivate)
        {
            gameObject.Hide(onComplete, deactivate);
        }
    }
}
