using System;
using Terminus.UnitySerialization;
#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.UnitySerialization
{
/// <summary>
/// Typed subclass of ListProxy for chest trophy entries so Unity can serialize the list; null
/// converts to null in both directions.
/// </summary>
[Serializable]
public sealed class ListProxyChestTrophyDataProxy : ListProxy<ChestTrophyDataProxy>
{
    public ListProxyChestTrophyDataProxy() : base()
    {
    }

    public ListProxyChestTrophyDataProxy(System.Collections.Generic.List<ChestTrophyDataProxy> list) : base(list)
    {
    }

    public ListProxyChestTrophyDataProxy(System.Collections.Generic.IEnumerable<ChestTrophyDataProxy> array) : base(array)
    {
    }

    /// <summary>
    /// Returns the inner List without copying; the caller and the proxy share it.
    /// </summary>
    public static implicit operator System.Collections.Generic.List<ChestTrophyDataProxy>(ListProxyChestTrophyDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    /// <summary>
    /// A new array is built, but the element objects are the same ones.
    /// </summary>
    public static implicit operator ChestTrophyDataProxy[](ListProxyChestTrophyDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List.ToArray();
    }

    /// <summary>
    /// A null list maps to a null proxy, so absent and empty stay distinct.
    /// </summary>
    public static implicit operator ListProxyChestTrophyDataProxy(System.Collections.Generic.List<ChestTrophyDataProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyChestTrophyDataProxy(list);
    }

    public static implicit operator ListProxyChestTrophyDataProxy(ChestTrophyDataProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyChestTrophyDataProxy(array);
    }
}
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
