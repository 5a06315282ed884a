using System.Linq;
using Terminus.Core;
using Terminus.Core.Helper;
using UnityEngine;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The battle grid: its cells report left clicks and long taps here. A bypassed interaction still
    /// raises its message; only the game's own reaction is skipped.
    /// </summary>
    public sealed class GroundView : MonoBehaviour
    {
        public readonly Message<GroundCellView> onCellLeftClick = new Message<GroundCellView>();
        public readonly Message<GroundCellView> onCellLongTap = new Message<GroundCellView>();

        public bool IsPrimaryCellInteractionBypassed { get; set; }
        public bool IsSecondaryCellInteractionBypassed { get; set; }

        private bool _needResorting;

        public UnitView GetUnitView(Unit unit)
        {
            return GetComponentsInChildren<UnitView>().FirstOrDefault(v => v.unit == unit);
        }

        /// <summary>
        /// Asks for the ground's objects to be drawn again from back (top) to front (bottom) at the end of the frame.
        /// </summary>
        public void NeedResorting()
        {
            _needResorting = true;
        }

        private void LateUpdate()
        {
            if (!_needResorting) return;
            _needResorting = false;
            var children = transform.Cast<Transform>().OrderByDescending(t => t.position.y).ToList();
            for (var i = 0; i < children.Count; i++) children[i].SetSiblingIndex(i);
        }
    }
}
