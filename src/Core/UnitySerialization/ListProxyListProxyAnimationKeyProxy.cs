/*
 * Holds a list whose elements are themselves ListProxyAnimationKeyProxy objects. This gives a
 * two-level list of AnimationKeyProxy values in which each level is its own serializable class.
 * Implicit operators move between this proxy, List and array forms, returning null for null input.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyListProxyAnimationKeyProxy : ListProxy<ListProxyAnimationKeyProxy>
{
    public ListProxyListProxyAnimationKeyProxy() : base()
    {
    }

    public ListProxyListProxyAnimationKeyProxy(System.Collections.Generic.List<ListProxyAnimationKeyProxy> list) : base(list)
    {
    }

    public ListProxyListProxyAnimationKeyProxy(System.Collections.Generic.IEnumerable<ListProxyAnimationKeyProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<ListProxyAnimationKeyProxy>(ListProxyListProxyAnimationKeyProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator ListProxyAnimationKeyProxy[](ListProxyListProxyAnimationKeyProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Only the outer array is new. ListProxyAnimationKeyProxy is a class, so each slot points
        // at the same inner proxy as the list, and adding keys to an inner one shows up in both.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyListProxyAnimationKeyProxy(System.Collections.Generic.List<ListProxyAnimationKeyProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyListProxyAnimationKeyProxy(list);
    }

    public static implicit operator ListProxyListProxyAnimationKeyProxy(ListProxyAnimationKeyProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyListProxyAnimationKeyProxy(array);
    }
}
}
