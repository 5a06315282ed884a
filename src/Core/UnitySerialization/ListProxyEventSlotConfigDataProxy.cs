/*
 * Sealed, [Serializable] ListProxy over EventSlotConfigDataProxy elements, converting implicitly
 * to and from List and array. Every operator tests its argument for null first and returns null,
 * so a missing slot list is not replaced with an empty one when moving between forms.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyEventSlotConfigDataProxy : ListProxy<EventSlotConfigDataProxy>
{
    public ListProxyEventSlotConfigDataProxy() : base()
    {
    }

    public ListProxyEventSlotConfigDataProxy(System.Collections.Generic.List<EventSlotConfigDataProxy> list) : base(list)
    {
    }

    public ListProxyEventSlotConfigDataProxy(System.Collections.Generic.IEnumerable<EventSlotConfigDataProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<EventSlotConfigDataProxy>(ListProxyEventSlotConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // Returns what the base List property gives, unchanged.
        return proxy.List;
    }

    public static implicit operator EventSlotConfigDataProxy[](ListProxyEventSlotConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyEventSlotConfigDataProxy(System.Collections.Generic.List<EventSlotConfigDataProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        return new ListProxyEventSlotConfigDataProxy(list);
    }

    public static implicit operator ListProxyEventSlotConfigDataProxy(EventSlotConfigDataProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        // Constructors are not inherited, so overload choice is among the three declared here; the
        // array matches only the IEnumerable one.
        return new ListProxyEventSlotConfigDataProxy(array);
    }
}
}
