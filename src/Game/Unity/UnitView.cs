using Terminus.Core;
using UnityEngine;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The view of one battle unit.
    /// </summary>
    public sealed class UnitView : MonoBehaviour
    {
        public Unit unit;
        public readonly UnitViewStateMachine stateMachine = new UnitViewStateMachine();
    }
}
