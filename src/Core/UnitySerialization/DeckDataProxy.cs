/*
 * Carries a deck config as a serializable class and converts it both ways through implicit
 * operators. Going to the proxy sets NotNull and passes Cards through SerializationUtility.Convert
 * with an identity lambda. Coming back, IsNull is checked first, so a null reference and a proxy
 * whose NotNull is false both give null.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>Serializable proxy for Terminus.Core.Configs.DeckData</summary>
[Serializable]
public sealed class DeckDataProxy
{
    /// <summary>
    /// Stays false on an instance built with default field values, which IsNull then reports as
    /// null.
    /// </summary>
    public bool NotNull; // for HasValue
    public String TechnicalName;
    public ListProxyString Cards;

    public static bool IsNull(DeckDataProxy proxy)
    {
        if (proxy == null)
        {
            return true;
        }

        return !proxy.NotNull;
    }

    public static implicit operator Terminus.Core.Configs.DeckData(DeckDataProxy proxy)
    {
        if (IsNull(proxy))
        {
            return null;
        }

        return new Terminus.Core.Configs.DeckData() {
            TechnicalName = proxy.TechnicalName,
            Cards = SerializationUtility.Convert<System.String, System.String>(proxy.Cards, (a) => { return a; })

        };
    }

    public static implicit operator DeckDataProxy(Terminus.Core.Configs.DeckData origin)
    {
        if (Object.Equals(origin, null))
        {
            return null;
        }

        return new DeckDataProxy() {
            NotNull = true,
            TechnicalName = origin.TechnicalName,
            Cards = SerializationUtility.Convert<System.String, System.String>(origin.Cards, (a) => { return a; })
        };
    }
}
}
