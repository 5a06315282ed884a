/*
 * Concrete [Serializable] ListProxy for MineLevelDataProxy elements, with implicit operators
 * between the proxy and List or array. A null collection on either side becomes null, never an
 * empty proxy or list.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyMineLevelDataProxy : ListProxy<MineLevelDataProxy>
{
    public ListProxyMineLevelDataProxy() : base()
    {
    }

    public ListProxyMineLevelDataProxy(System.Collections.Generic.List<MineLevelDataProxy> list) : base(list)
    {
    }

    public ListProxyMineLevelDataProxy(System.Collections.Generic.IEnumerable<MineLevelDataProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<MineLevelDataProxy>(ListProxyMineLevelDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // This operator adds no copy of its own; it yields the base List property directly.
        return proxy.List;
    }

    public static implicit operator MineLevelDataProxy[](ListProxyMineLevelDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // A new array is made on each conversion, so reassigning its slots does not touch the
        // list.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyMineLevelDataProxy(System.Collections.Generic.List<MineLevelDataProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyMineLevelDataProxy(list);
    }

    public static implicit operator ListProxyMineLevelDataProxy(MineLevelDataProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyMineLevelDataProxy(array);
    }
}
}
