/*
 * Pins ListProxy to MineRateLevelDataProxy so the list has a concrete, serializable type, and
 * supplies implicit conversions to and from List and array. Each conversion returns null for null
 * input. Otherwise it either reads the base List property or calls a constructor declared here.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyMineRateLevelDataProxy : ListProxy<MineRateLevelDataProxy>
{
    public ListProxyMineRateLevelDataProxy() : base()
    {
    }

    public ListProxyMineRateLevelDataProxy(System.Collections.Generic.List<MineRateLevelDataProxy> list) : base(list)
    {
    }

    public ListProxyMineRateLevelDataProxy(System.Collections.Generic.IEnumerable<MineRateLevelDataProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<MineRateLevelDataProxy>(ListProxyMineRateLevelDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator MineRateLevelDataProxy[](ListProxyMineRateLevelDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyMineRateLevelDataProxy(System.Collections.Generic.List<MineRateLevelDataProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        // Picks the List constructor, an exact match for the argument type.
        return new ListProxyMineRateLevelDataProxy(list);
    }

    public static implicit operator ListProxyMineRateLevelDataProxy(MineRateLevelDataProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        // The array converts only to the IEnumerable parameter, so that constructor is used.
        return new ListProxyMineRateLevelDataProxy(array);
    }
}
}
