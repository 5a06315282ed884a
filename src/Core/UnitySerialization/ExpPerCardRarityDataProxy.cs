/*
 * Copies the Common, Epic and Legendary experience values between ExpPerCardRarityData and a
 * serializable proxy, with NotNull telling an empty proxy from a real one.
 */
using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class ExpPerCardRarityDataProxy
    {
        public bool NotNull;

        public int Common;
        public int Epic;
        public int Legendary;

        public static bool IsNull(ExpPerCardRarityDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator ExpPerCardRarityData(ExpPerCardRarityDataProxy proxy)
        {
            // For example, a proxy with Common 10 but NotNull false converts to null, and its
            // numbers are dropped.
            if (IsNull(proxy))
                return null;
            return new ExpPerCardRarityData
            {
                Common = proxy.Common,
                Epic = proxy.Epic,
                Legendary = proxy.Legendary,
            };
        }

        public static implicit operator ExpPerCardRarityDataProxy(ExpPerCardRarityData origin)
        {
            // A null origin gives a null proxy, not one with NotNull false.
            if (Equals(origin, null))
                return null;

            return new ExpPerCardRarityDataProxy
            {
                NotNull = true,

                Common = origin.Common,
                Epic = origin.Epic,
                Legendary = origin.Legendary,
            };
        }        
    }
}
