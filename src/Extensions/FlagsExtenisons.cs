using UnityEngine;

namespace Terminus.Extensions
{
    public static class FlagsExtenisons
    {
        #region Int

        /// <summary>
        ///     Query if flags are set on given int
        /// </summary>
        /// <param name="target">Current value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>If flags where in target then true, else false</returns>
        public static bool Get(this int target, int flags)
        {
            // Any-of test: 0b0101 with flags 0b0011 gives 0b0001, so true even though bit 1 is
            // unset. Flags 0 always gives false.
            return (target & flags) != 0;
        }

        /// <summary>
        ///     Check if the given flags are set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>If value had flags set</returns>
        public static bool IsSet(this int target, int flags)
        {
            return target.Get(flags);
        }

        /// <summary>
        ///     Check for the given flags to not be set
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to check</param>
        /// <returns>Negated result of IsSet. Basically only if none of the flags are set, true will be returned</returns>
        public static bool NotSet(this int target, int flags)
        {
            // True only when no bit of flags is set in target; flags 0 always gives true.
            return !target.Get(flags);
        }

        /// <summary>
        ///     Set the flags to the given value
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to change</param>
        /// <param name="value">New value</param>
        /// <returns>Updated value</returns>
        public static int Set(this int target, int flags, bool value)
        {
            // false goes to Clear and true to Set, so both paths match the single-purpose
            // overloads.
            return value ? target.Set(flags) : target.Clear(flags);
        }

        /// <summary>
        ///     Set the given flags to true in the given value
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to change</param>
        /// <returns>Updated value</returns>
        public static int Set(this int target, int flags)
        {
            // e.g. 0b0100 | 0b0011 = 0b0111.
            return target | flags;
        }

        /// <summary>
        ///     Clear the given flags (set to false) on target
        /// </summary>
        /// <param name="target">Target value</param>
        /// <param name="flags">Flags to clear</param>
        /// <returns>Updated value</returns>
        public static int Clear(this int target, int flags)
        {
            // e.g. 0b0111 & ~0b0010 = 0b0101; every bit outside flags is kept.
            return target & ~flags;
        }

        #endregion
    }
}
