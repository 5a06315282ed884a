/*
 * Wraps ListProxy with EffectProxy as its element type so the list has a concrete [Serializable]
 * class. It lets code pass List or array values wherever the proxy is expected, and back. Null
 * maps to null in each direction.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyEffectProxy : ListProxy<EffectProxy>
{
    public ListProxyEffectProxy() : base()
    {
    }

    public ListProxyEffectProxy(System.Collections.Generic.List<EffectProxy> list) : base(list)
    {
    }

    public ListProxyEffectProxy(System.Collections.Generic.IEnumerable<EffectProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<EffectProxy>(ListProxyEffectProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator EffectProxy[](ListProxyEffectProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Each call to this operator allocates a new array from the list's current contents.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyEffectProxy(System.Collections.Generic.List<EffectProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        // A non-null list goes to the List constructor overload, which is an exact match.
        return new ListProxyEffectProxy(list);
    }

    public static implicit operator ListProxyEffectProxy(EffectProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyEffectProxy(array);
    }
}
}
