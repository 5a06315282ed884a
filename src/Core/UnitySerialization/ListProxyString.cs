/*
 * Serializable ListProxy of strings, the type behind the string-list fields of the config proxies
 * such as DeckDataProxy.Cards. Implicit conversions connect it to List<string> and string[],
 * mapping null to null.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyString : ListProxy<System.String>
{
    public ListProxyString() : base()
    {
    }

    public ListProxyString(System.Collections.Generic.List<System.String> list) : base(list)
    {
    }

    public ListProxyString(System.Collections.Generic.IEnumerable<System.String> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<System.String>(ListProxyString proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator System.String[](ListProxyString proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // The strings are shared with the list but are immutable. The array itself is new, so
        // replacing an entry in it leaves the list unchanged.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyString(System.Collections.Generic.List<System.String> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyString(list);
    }

    public static implicit operator ListProxyString(System.String[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyString(array);
    }
}
}
