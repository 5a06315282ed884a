using UnityEngine;

namespace Terminus.Extensions
{
    /// <summary>
    /// Same helpers as for EventModifiers, applied to HideFlags through the int versions.
    /// </summary>
    public static class HideFlagsExtensions
    {
        #region HideFlags

        /// <summary>
        ///     Query if flags are set on given HideFlags
        /// </summary>
        /// <param name="target">Current value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>If flags where in target then true, else false</returns>
        public static bool Get(this HideFlags target, HideFlags flags)
        {
            // Any-of test: with flags HideInHierarchy|HideInInspector, a value with only
            // HideInInspector already returns true. Flags None always gives false.
            return ((int) target).Get((int) flags);
        }

        /// <summary>
        ///     Check if the given flags are set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>If value had flags set</returns>
        public static bool IsSet(this HideFlags target, HideFlags flags)
        {
            return target.Get(flags);
        }
        /// <summary>
        ///     Depending on the value, check if the given flags are set or not set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <param name="value">True for checking against 'IsSet', false for 'NotSet'</param>
        /// <returns>Based on value two results:
        ///     1. If value is true, then the result is 'IsSet'
        ///     2. If value is false, then the result is 'NotSet'
        /// </returns>
        public static bool IsSet(this HideFlags target, HideFlags flags, bool value)
        {
            // value false switches to NotSet, which is true only when none of the flags are set.
            return value ? target.IsSet(flags) : target.NotSet(flags);
        }

        /// <summary>
        ///     Check for the given flags to not be set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>Negated result of IsSet. Basically only if none of the flags are set, true will be returned</returns>
        public static bool NotSet(this HideFlags target, HideFlags flags)
        {
            // Also true whenever flags is None.
            return !target.Get(flags);
        }

        /// <summary>
        ///     Set the flags to the given value
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to change</param>
        /// <param name="value">New value</param>
        /// <returns>Updated value</returns>
        public static HideFlags Set(this HideFlags target, HideFlags flags, bool value)
        {
            // false clears all given bits, true sets all of them; bits outside flags are kept.
            return (HideFlags) ((int) target).Set((int) flags, value);
        }

        /// <summary>
        ///     Set the given flags to true in the given value
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to change</param>
        /// <returns>Updated value</returns>
        public static HideFlags Set(this HideFlags target, HideFlags flags)
        {
            // OR-ing; flags that are already set stay set.
            return (HideFlags) ((int) target).Set((int) flags);
        }

        /// <summary>
        ///     Clear the given flags (set to false) on target
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to clear</param>
        /// <returns>Updated value</returns>
        public static HideFlags Clear(this HideFlags target, HideFlags flags)
        {
            // Bits outside flags are kept; clearing flags that are not set changes nothing.
            return (HideFlags) ((int) target).Clear((int) flags);
        }

        #endregion
    }
}
