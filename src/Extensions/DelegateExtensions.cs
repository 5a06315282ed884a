using System;

namespace Terminus.Extensions
{
    public static class DelegateExtensions
    {
        /// <summary>
        ///     Ensure the given new member(s) are only added a single time
        /// </summary>
        /// <param name="action"></param>
        /// <param name="actionToAdd"></param>
        public static Action CombineAction(this Action action, Action actionToAdd)
        {
            // Removing first keeps at most one copy of actionToAdd; removing one that is not yet
            // present changes nothing.
            action -= actionToAdd;
            action += actionToAdd;

            // Delegates are immutable, so callers must assign the returned value.
            return action;
        }

        /// <summary>
        ///     Remove the method from the action. Prevents possible exception if the action is null
        /// </summary>
        /// <param name="action"></param>
        /// <param name="actionToRemove"></param>
        /// <returns></returns>
        public static Action RemoveAction(this Action action, Action actionToRemove)
        {
            action -= actionToRemove;

            return action;
        }

    }
}
