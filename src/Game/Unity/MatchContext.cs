using Terminus.Core;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The player's current selection in the battle.
    /// </summary>
    public class MatchContext
    {
        public Unit LastUnit;
    }
}
