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
    }
}
