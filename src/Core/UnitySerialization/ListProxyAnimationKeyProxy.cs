/*
 * Binds ListProxy to AnimationKeyProxy elements in a concrete [Serializable] class, with implicit
 * conversions between the proxy, List and array forms. A null on either side converts to null;
 * anything else goes through the base constructors or the base List property.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyAnimationKeyProxy : ListProxy<AnimationKeyProxy>
{
    public ListProxyAnimationKeyProxy() : base()
    {
    }

    public ListProxyAnimationKeyProxy(System.Collections.Generic.List<AnimationKeyProxy> list) : base(list)
    {
    }

    public ListProxyAnimationKeyProxy(System.Collections.Generic.IEnumerable<AnimationKeyProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<AnimationKeyProxy>(ListProxyAnimationKeyProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // The base List property is returned as is; this operator makes no copy.
        return proxy.List;
    }

    public static implicit operator AnimationKeyProxy[](ListProxyAnimationKeyProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyAnimationKeyProxy(System.Collections.Generic.List<AnimationKeyProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyAnimationKeyProxy(list);
    }

    public static implicit operator ListProxyAnimationKeyProxy(AnimationKeyProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        // An array argument resolves to the IEnumerable constructor, the only one of the three
        // declared constructors it converts to.
        return new ListProxyAnimationKeyProxy(array);
    }
}
}
