/*
 * Serializable ListProxy of Int32 values with implicit conversions to and from List and int[].
 * Null converts to null both ways rather than to an empty collection.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyInt32 : ListProxy<System.Int32>
{
    public ListProxyInt32() : base()
    {
    }

    public ListProxyInt32(System.Collections.Generic.List<System.Int32> list) : base(list)
    {
    }

    public ListProxyInt32(System.Collections.Generic.IEnumerable<System.Int32> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<System.Int32>(ListProxyInt32 proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator System.Int32[](ListProxyInt32 proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Int32 is a value type, so the numbers are copied into the new array. Writing to the
        // array, say setting index 0 to 7, leaves the list's first value as it was.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyInt32(System.Collections.Generic.List<System.Int32> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyInt32(list);
    }

    public static implicit operator ListProxyInt32(System.Int32[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyInt32(array);
    }
}
}
