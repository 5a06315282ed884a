using UnityEngine;

namespace Terminus.Extensions
{
    /// <summary>
    /// Wraps the int flag helpers in FlagsExtenisons, casting EventModifiers to int and back.
    /// </summary>
    public static class EventModifiersExtensions
    {
        #region EventModifiers

        /// <summary>
        ///     Query if flags are set on given EventModifiers
        /// </summary>
        /// <param name="target">Current value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>If flags where in target then true, else false</returns>
        public static bool Get(this EventModifiers target, EventModifiers flags)
        {
            // True if any of the flags is set, not all: with flags Shift|Control, holding only
            // Shift already returns true. Flags None always gives false.
            return ((int) target).Get((int) flags);
        }

        /// <summary>
        ///     Check if the given flags are set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>If value had flags set</returns>
        public static bool IsSet(this EventModifiers target, EventModifiers flags)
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
        public static bool IsSet(this EventModifiers target, EventModifiers flags, bool value)
        {
            // With value false this is NotSet, which is true only when none of the flags are set.
            return value ? target.IsSet(flags) : target.NotSet(flags);
        }

        /// <summary>
        ///     Check for the given flags to not be set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>Negated result of IsSet. Basically only if none of the flags are set, true will be returned</returns>
        public static bool NotSet(this EventModifiers target, EventModifiers flags)
        {
            // Also true whenever flags is None, since nothing can overlap it.
            return !target.Get(flags);
        }

        /// <summary>
        ///     Set the flags to the given value
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to change</param>
        /// <param name="value">New value</param>
        /// <returns>Updated value</returns>
        public static EventModifiers Set(this EventModifiers target, EventModifiers flags, bool value)
        {
            // Both paths go through the int helpers, so false clears every given bit and true sets
            // every given bit; other bits are kept.
            return (EventModifiers) ((int) target).Set((int) flags, value);
        }

        /// <summary>
        ///     Set the given flags to true in the given value
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to change</param>
        /// <returns>Updated value</returns>
        public static EventModifiers Set(this EventModifiers target, EventModifiers flags)
        {
            // OR-ing leaves bits that are already set untouched; setting a set flag changes
            // nothing.
            return (EventModifiers) ((int) target).Set((int) flags);
        }

        /// <summary>
        ///     Clear the given flags (set to false) on target
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to clear</param>
        /// <returns>Updated value</returns>
        public static EventModifiers Clear(this EventModifiers target, EventModifiers flags)
        {
            // Bits outside flags are kept; clearing a flag that is not set changes nothing.
            return (EventModifiers) ((int) target).Clear((int) flags);
        }

        #endregion
    }
}
