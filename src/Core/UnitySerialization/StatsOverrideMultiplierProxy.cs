/*
 * Converts between StatsOverrideMultiplier and a serializable proxy of its All, Hp and At values,
 * treating default(StatsOverrideMultiplier) as the empty case in both directions.
 */
using System;
using Terminus.Core.CTO.Battle;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class StatsOverrideMultiplierProxy
    {
        public bool NotNull;

        public float All;
        /// <summary>
        /// Hp and At are stored as SeializableNullableSingle and assigned straight to and from the
        /// live fields.
        /// </summary>
        public SeializableNullableSingle Hp;
        public SeializableNullableSingle At;

        public static bool IsNull(StatsOverrideMultiplierProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator StatsOverrideMultiplier(StatsOverrideMultiplierProxy proxy)
        {
            if (IsNull(proxy))
                return default(StatsOverrideMultiplier);
            return new StatsOverrideMultiplier
            {
                All = proxy.All,
                Hp = proxy.Hp,
                At = proxy.At,
            };
        }

        public static implicit operator StatsOverrideMultiplierProxy(StatsOverrideMultiplier origin)
        {
            // An origin equal to its default gives a null proxy, and a null proxy or one with
            // NotNull false reads back as that default, so the two cases round-trip.
            if (Equals(origin, default(StatsOverrideMultiplier)))
                return null;

            return new StatsOverrideMultiplierProxy
            {
                NotNull = true,

                All = origin.All,
                Hp = origin.Hp,
                At = origin.At,
            };
        }        
    }
}
