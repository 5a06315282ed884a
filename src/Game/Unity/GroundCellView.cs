using Terminus.Core;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The view of one ground cell: a click is a left click of the ground, a long press a long tap.
    /// </summary>
    public sealed class GroundCellView : MonoBehaviour, IPointerClickHandler
    {
        public GroundCell cell;

        private GroundView Ground => GetComponentInParent<GroundView>();

        private void Awake()
        {
            this.OnLongPress(() => Ground.onCellLongTap.Send(this));
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Ground.onCellLeftClick.Send(this);
        }
    }
}
