/*
 * Typed, serializable ListProxy for QuestConfigDataProxy entries, used as the Quests field of
 * QuestsConfigDataProxy. Implicit operators convert between it and List or array, and each returns
 * null when handed null.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
[Serializable]
public sealed class ListProxyQuestConfigDataProxy : ListProxy<QuestConfigDataProxy>
{
    public ListProxyQuestConfigDataProxy() : base()
    {
    }

    public ListProxyQuestConfigDataProxy(System.Collections.Generic.List<QuestConfigDataProxy> list) : base(list)
    {
    }

    public ListProxyQuestConfigDataProxy(System.Collections.Generic.IEnumerable<QuestConfigDataProxy> array) : base(array)
    {
    }

    public static implicit operator System.Collections.Generic.List<QuestConfigDataProxy>(ListProxyQuestConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        return proxy.List;
    }

    public static implicit operator QuestConfigDataProxy[](ListProxyQuestConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return null;
        }

        // The array is new, but QuestConfigDataProxy is a class, so its slots refer to the same
        // quest proxies as the list.
        return proxy.List.ToArray();
    }

    public static implicit operator ListProxyQuestConfigDataProxy(System.Collections.Generic.List<QuestConfigDataProxy> list)
    {
        if (list == null)
        {
            return null;
        }

        // A non-null List goes to the exact-match List constructor.
        return new ListProxyQuestConfigDataProxy(list);
    }

    public static implicit operator ListProxyQuestConfigDataProxy(QuestConfigDataProxy[] array)
    {
        if (array == null)
        {
            return null;
        }

        return new ListProxyQuestConfigDataProxy(array);
    }
}
}
