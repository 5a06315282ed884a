/*
 * Static slots for the running battle's match, selection and ground view, set from outside and
 * read by battle views.
 */
using Terminus.Core;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The running battle scene's shared objects.
    /// </summary>
    public static class SceneManager
    {
        public static Match Match { get; set; }
        public static MatchContext Context { get; set; }
        public static GroundView GroundView { get; set; }

        /// <summary>
        /// Depends on GroundView being set; gives null when no child UnitView of the ground holds
        /// this unit.
        /// </summary>
        public static UnitView GetUnitViewByUnit(Unit unit) => GroundView.GetUnitView(unit);
    }
}
