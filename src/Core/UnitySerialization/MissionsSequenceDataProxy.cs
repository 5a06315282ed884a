/*
 * Carries a missions sequence config, made of four string lists, as a serializable class and
 * converts it both ways through implicit operators. Each list goes through
 * SerializationUtility.Convert with an identity lambda, so only the container type changes between
 * ListProxyString and the config's list type. A null config, or a proxy whose NotNull is false,
 * converts to null.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>Serializable proxy for Terminus.Core.Configs.MissionsSequenceData</summary>
[Serializable]
public sealed class MissionsSequenceDataProxy
{
    /// <summary>
    /// Set only by the conversion from a config. An instance built with defaults has it false and
    /// converts back to null even if its lists hold data.
    /// </summary>
    public bool NotNull; // for HasValue
    public ListProxyString Missions;
    public ListProxyString Tutorial;
    public ListProxyString TutorialStages;
    public ListProxyString NoShuffleCardsOnStages;

    public static bool IsNull(MissionsSequenceDataProxy proxy)
    {
        if (proxy == null)
        {
            return true;
        }

        return !proxy.NotNull;
    }

    public static implicit operator Terminus.Core.Configs.MissionsSequenceData(MissionsSequenceDataProxy proxy)
    {
        if (IsNull(proxy))
        {
            return null;
        }

        return new Terminus.Core.Configs.MissionsSequenceData() {
            Missions = SerializationUtility.Convert<System.String, System.String>(proxy.Missions, (a) => { return a; }),
            Tutorial = SerializationUtility.Convert<System.String, System.String>(proxy.Tutorial, (a) => { return a; }),
            TutorialStages = SerializationUtility.Convert<System.String, System.String>(proxy.TutorialStages, (a) => { return a; }),
            NoShuffleCardsOnStages = SerializationUtility.Convert<System.String, System.String>(proxy.NoShuffleCardsOnStages, (a) => { return a; })

        };
    }

    public static implicit operator MissionsSequenceDataProxy(Terminus.Core.Configs.MissionsSequenceData origin)
    {
        // Object.Equals with a null argument checks reference identity, so no equality overload on
        // the config type takes part.
        if (Object.Equals(origin, null))
        {
            return null;
        }

        return new MissionsSequenceDataProxy() {
            NotNull = true,
            Missions = SerializationUtility.Convert<System.String, System.String>(origin.Missions, (a) => { return a; }),
            Tutorial = SerializationUtility.Convert<System.String, System.String>(origin.Tutorial, (a) => { return a; }),
            TutorialStages = SerializationUtility.Convert<System.String, System.String>(origin.TutorialStages, (a) => { return a; }),
            NoShuffleCardsOnStages = SerializationUtility.Convert<System.String, System.String>(origin.NoShuffleCardsOnStages, (a) => { return a; })
        };
    }
}
}
