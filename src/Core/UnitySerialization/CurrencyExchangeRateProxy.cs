/*
 * Converts between CurrencyExchangeRate and a serializable proxy of its Lose and Gain values, with
 * NotNull recording whether the proxy stands for a value at all.
 */
using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class CurrencyExchangeRateProxy
    {
        public bool NotNull;

        public int Lose;
        public int Gain;

        public static bool IsNull(CurrencyExchangeRateProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator CurrencyExchangeRate(CurrencyExchangeRateProxy proxy)
        {
            // A null proxy, or one with NotNull false, reads back as default(CurrencyExchangeRate)
            // rather than null.
            if (IsNull(proxy))
                return default(CurrencyExchangeRate);
            return new CurrencyExchangeRate
            {
                Lose = proxy.Lose,
                Gain = proxy.Gain,
            };
        }

        public static implicit operator CurrencyExchangeRateProxy(CurrencyExchangeRate origin)
        {
            // An origin equal to its default gives a null proxy, matching how the reverse operator
            // turns an empty proxy back into that default.
            if (Equals(origin, default(CurrencyExchangeRate)))
                return null;

            return new CurrencyExchangeRateProxy
            {
                NotNull = true,

                Lose = origin.Lose,
                Gain = origin.Gain,
            };
        }        
    }
}
