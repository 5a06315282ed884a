/*
 * Concrete, [Serializable] ListProxy with TierEffectProxy elements, plus implicit conversions
 * linking it to List and array forms. Null input gives null output in every operator, so an unset
 * tier effect list stays unset.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyTierEffectProxy : ListProxy<TierEffectProxy>
{
    public ListProxyTierEffectProxy() : base()
    {
    }

    public ListProxyTierEffectProxy(System.Collections.Generic.List<TierEffectProxy> list) : base(list)
    {
    }

    public ListProxyTierEffectProxy(System.Collections.Generic.IEnumerable<TierEffectProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<TierEffectProxy>(ListProxyTierEffectProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Passes out the base List property, with no copy made here.
        return proxy.List;
    }

    public static implicit operator TierEffectProxy[](ListProxyTierEffectProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyTierEffectProxy(System.Collections.Generic.List<TierEffectProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyTierEffectProxy(list);
    }

    public static implicit operator ListProxyTierEffectProxy(TierEffectProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        // Arrays bind to the IEnumerable constructor, the one overload they convert to.
        return new ListProxyTierEffectProxy(array);
    }
}
}
