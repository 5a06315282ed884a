/*
 * Serializable form of a PvP tier: Min and Max are copied as Int32, and Reward is nested as a
 * PvpRewardDataProxy. Converting in either direction chains into PvpRewardDataProxy's implicit
 * operators for Reward.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>Serializable proxy for Terminus.Core.Configs.PvpTierConfigData</summary>
[Serializable]
public sealed class PvpTierConfigDataProxy
{
    public bool NotNull; // for HasValue
    public Int32 Min;
    public Int32 Max;
    public PvpRewardDataProxy Reward;

    public static bool IsNull(PvpTierConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return true;
        }

        return !proxy.NotNull;
    }

    public static implicit operator Terminus.Core.Configs.PvpTierConfigData(PvpTierConfigDataProxy proxy)
    {
        if (IsNull(proxy))
        {
            return null;
        }

        // Reward goes through PvpRewardDataProxy's conversion. A reward proxy with NotNull false
        // therefore becomes a null Reward, while Min and Max still carry over.
        return new Terminus.Core.Configs.PvpTierConfigData() {
            Min = proxy.Min,
            Max = proxy.Max,
            Reward = proxy.Reward
        };
    }

    public static implicit operator PvpTierConfigDataProxy(Terminus.Core.Configs.PvpTierConfigData origin)
    {
        if (Object.Equals(origin, null))
        {
            return null;
        }

        return new PvpTierConfigDataProxy() {
            NotNull = true,
            Min = origin.Min,
            Max = origin.Max,
            Reward = origin.Reward
        };
    }
}
}
