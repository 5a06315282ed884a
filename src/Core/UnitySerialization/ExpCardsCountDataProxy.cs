/*
 * Copies seven per-name experience card counts between ExpCardsCountData and a serializable proxy,
 * in both directions, field by field with no scaling or checks.
 */
using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class ExpCardsCountDataProxy
    {
        /// <summary>
        /// Marks a proxy that stands for a real object. IsNull treats a null reference and NotNull
        /// false alike, so a proxy with counts but NotNull false still reads as null.
        /// </summary>
        public bool NotNull;

        public int Ens;
        public int Gray;
        public int Gell;
        public int Friz;
        public int Ekonia;
        public int Bandit;
        public int Berkana;

        public static bool IsNull(ExpCardsCountDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator ExpCardsCountData(ExpCardsCountDataProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            return new ExpCardsCountData
            {
                Ens = proxy.Ens,
                Gray = proxy.Gray,
                Gell = proxy.Gell,
                Friz = proxy.Friz,
                Ekonia = proxy.Ekonia,
                Bandit = proxy.Bandit,
                Berkana = proxy.Berkana,
            };
        }

        /// <summary>
        /// Any non-null origin is marked NotNull, even when all seven counts are zero, so it reads
        /// back as an object and not as null.
        /// </summary>
        public static implicit operator ExpCardsCountDataProxy(ExpCardsCountData origin)
        {
            if (Equals(origin, null))
                return null;

            return new ExpCardsCountDataProxy
            {
                NotNull = true,

                Ens = origin.Ens,
                Gray = origin.Gray,
                Gell = origin.Gell,
                Friz = origin.Friz,
                Ekonia = origin.Ekonia,
                Bandit = origin.Bandit,
                Berkana = origin.Berkana,
            };
        }        
    }
}
