/*
 * Serializable, sealed ListProxy of OperationEffectProxy items with implicit operators, so List or
 * array values and the proxy can be assigned to one another. Null passes through as null in all
 * four directions, keeping absent and empty collections apart.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyOperationEffectProxy : ListProxy<OperationEffectProxy>
{
    public ListProxyOperationEffectProxy() : base()
    {
    }

    public ListProxyOperationEffectProxy(System.Collections.Generic.List<OperationEffectProxy> list) : base(list)
    {
    }

    public ListProxyOperationEffectProxy(System.Collections.Generic.IEnumerable<OperationEffectProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<OperationEffectProxy>(ListProxyOperationEffectProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Whatever the base List property holds is returned unchanged.
        return proxy.List;
    }

    public static implicit operator OperationEffectProxy[](ListProxyOperationEffectProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // ToArray snapshots the current contents; later additions to the list do not appear in an
        // array obtained earlier.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyOperationEffectProxy(System.Collections.Generic.List<OperationEffectProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyOperationEffectProxy(list);
    }

    public static implicit operator ListProxyOperationEffectProxy(OperationEffectProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyOperationEffectProxy(array);
    }
}
}
