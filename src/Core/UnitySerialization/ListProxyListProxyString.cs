/*
 * Serializable list of ListProxyString elements, that is, a list of string lists in which both
 * levels are concrete classes. Implicit conversions link it to List and array forms, mapping null
 * to null.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyListProxyString : ListProxy<ListProxyString>
{
    public ListProxyListProxyString() : base()
    {
    }

    public ListProxyListProxyString(System.Collections.Generic.List<ListProxyString> list) : base(list)
    {
    }

    public ListProxyListProxyString(System.Collections.Generic.IEnumerable<ListProxyString> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<ListProxyString>(ListProxyListProxyString proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator ListProxyString[](ListProxyListProxyString proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Only the outer container is copied. The new array shares its inner ListProxyString
        // objects with the list, because that element type is a class.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyListProxyString(System.Collections.Generic.List<ListProxyString> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyListProxyString(list);
    }

    public static implicit operator ListProxyListProxyString(ListProxyString[] array)
    {
        if (array == null)
        {
            return null;
        }

        // An array reaches the IEnumerable constructor.
        return new ListProxyListProxyString(array);
    }
}
}
