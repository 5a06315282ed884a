/*
 * Fixes ListProxy to AnimationCommandProxy elements as a sealed, [Serializable] class and adds
 * implicit conversions to and from List and array. Each of the four operators turns a null input
 * into null instead of an empty collection, so an absent list stays distinguishable from an empty
 * one.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyAnimationCommandProxy : ListProxy<AnimationCommandProxy>
{
    public ListProxyAnimationCommandProxy() : base()
    {
    }

    public ListProxyAnimationCommandProxy(System.Collections.Generic.List<AnimationCommandProxy> list) : base(list)
    {
    }

    public ListProxyAnimationCommandProxy(System.Collections.Generic.IEnumerable<AnimationCommandProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<AnimationCommandProxy>(ListProxyAnimationCommandProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator AnimationCommandProxy[](ListProxyAnimationCommandProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // ToArray builds a fresh array on every call, so resizing it or replacing its slots leaves
        // the list untouched.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyAnimationCommandProxy(System.Collections.Generic.List<AnimationCommandProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyAnimationCommandProxy(list);
    }

    public static implicit operator ListProxyAnimationCommandProxy(AnimationCommandProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyAnimationCommandProxy(array);
    }
}
}
