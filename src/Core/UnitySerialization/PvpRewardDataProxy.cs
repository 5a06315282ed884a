/*
 * Serializable copy of a PvP reward's four Int32 amounts, converted both ways by implicit
 * operators that copy each field directly. The proxy built from a config always has NotNull set.
 * Converting back yields null for a null proxy or for one with NotNull false.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>Serializable proxy for Terminus.Core.Configs.PvpRewardData</summary>
[Serializable]
public sealed class PvpRewardDataProxy
{
    public bool NotNull; // for HasValue
    public Int32 Gold;
    public Int32 Fame;
    public Int32 Experience;
    public Int32 PvPPoints;

    public static bool IsNull(PvpRewardDataProxy proxy)
    {
        if (proxy == null)
        {
            return true;
        }

        // Only NotNull is checked, so a proxy with Gold 100 but NotNull false still converts to
        // null.
        return !proxy.NotNull;
    }

    public static implicit operator Terminus.Core.Configs.PvpRewardData(PvpRewardDataProxy proxy)
    {
        if (IsNull(proxy))
        {
            return null;
        }

        return new Terminus.Core.Configs.PvpRewardData() {
            Gold = proxy.Gold,
            Fame = proxy.Fame,
            Experience = proxy.Experience,
            PvPPoints = proxy.PvPPoints
        };
    }

    public static implicit operator PvpRewardDataProxy(Terminus.Core.Configs.PvpRewardData origin)
    {
        if (Object.Equals(origin, null))
        {
            return null;
        }

        return new PvpRewardDataProxy() {
            NotNull = true,
            Gold = origin.Gold,
            Fame = origin.Fame,
            Experience = origin.Experience,
            PvPPoints = origin.PvPPoints
        };
    }
}
}
