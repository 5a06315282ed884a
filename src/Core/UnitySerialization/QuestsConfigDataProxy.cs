/*
 * Serializable form of the quest list config: Quests is a list of QuestConfigDataProxy and
 * Sequence is a list of strings. Both directions use SerializationUtility.Convert. For Quests, the
 * lambda's return is where QuestConfigDataProxy's implicit operators run, converting each quest it
 * is applied to.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>Serializable proxy for Terminus.Core.Configs.QuestsConfigData</summary>
[Serializable]
public sealed class QuestsConfigDataProxy
{
    public bool NotNull; // for HasValue
    public ListProxyQuestConfigDataProxy Quests;
    public ListProxyString Sequence;

    public static bool IsNull(QuestsConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return true;
        }

        return !proxy.NotNull;
    }

    public static implicit operator Terminus.Core.Configs.QuestsConfigData(QuestsConfigDataProxy proxy)
    {
        if (IsNull(proxy))
        {
            return null;
        }

        // Inside the Quests lambda, returning a QuestConfigDataProxy as QuestConfigData invokes
        // that class's operator, so a quest proxy with NotNull false comes out as null.
        return new Terminus.Core.Configs.QuestsConfigData() {
            Quests = SerializationUtility.Convert<Terminus.Core.UnitySerialization.QuestConfigDataProxy, Terminus.Core.Configs.QuestConfigData>(proxy.Quests, (a) => { return a; }),
            Sequence = SerializationUtility.Convert<System.String, System.String>(proxy.Sequence, (a) => { return a; })

        };
    }

    public static implicit operator QuestsConfigDataProxy(Terminus.Core.Configs.QuestsConfigData origin)
    {
        if (Object.Equals(origin, null))
        {
            return null;
        }

        return new QuestsConfigDataProxy() {
            NotNull = true,
            Quests = SerializationUtility.Convert<Terminus.Core.Configs.QuestConfigData, Terminus.Core.UnitySerialization.QuestConfigDataProxy>(origin.Quests, (a) => { return a; }),
            Sequence = SerializationUtility.Convert<System.String, System.String>(origin.Sequence, (a) => { return a; })
        };
    }
}
}
