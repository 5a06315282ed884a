/*
 * Serializable form of one quest entry, converted to and from the config type by implicit
 * operators. The strings, Goal and Amount are copied as they are; ChestTokens and Gold go through
 * SeializableNullableInt32's implicit operators. A null config, a null proxy or a proxy with
 * NotNull false each map to null.
 */
using System;
using Terminus.UnitySerialization;
namespace Terminus.Core.UnitySerialization
{
/// <summary>Serializable proxy for Terminus.Core.Configs.QuestConfigData</summary>
[Serializable]
public sealed class QuestConfigDataProxy
{
    public bool NotNull; // for HasValue
    public String TechnicalName;
    public Terminus.Core.Configs.QuestGoal Goal;
    public Int32 Amount;
    public String Mission;
    public String Category;
    /// <summary>
    /// Holds HasValue plus Value. Converting to int? keeps an absent amount absent, while
    /// converting to int gives 0, so the operator that the config's field type selects decides
    /// whether absence survives.
    /// </summary>
    public SeializableNullableInt32 ChestTokens;
    public SeializableNullableInt32 Gold;

    public static bool IsNull(QuestConfigDataProxy proxy)
    {
        if (proxy == null)
        {
            return true;
        }

        return !proxy.NotNull;
    }

    public static implicit operator Terminus.Core.Configs.QuestConfigData(QuestConfigDataProxy proxy)
    {
        if (IsNull(proxy))
        {
            return null;
        }

        return new Terminus.Core.Configs.QuestConfigData() {
            TechnicalName = proxy.TechnicalName,
            Goal = proxy.Goal,
            Amount = proxy.Amount,
            Mission = proxy.Mission,
            Category = proxy.Category,
            ChestTokens = proxy.ChestTokens,
            Gold = proxy.Gold
        };
    }

    public static implicit operator QuestConfigDataProxy(Terminus.Core.Configs.QuestConfigData origin)
    {
        if (Object.Equals(origin, null))
        {
            return null;
        }

        return new QuestConfigDataProxy() {
            NotNull = true,
            TechnicalName = origin.TechnicalName,
            Goal = origin.Goal,
            Amount = origin.Amount,
            Mission = origin.Mission,
            Category = origin.Category,
            ChestTokens = origin.ChestTokens,
            Gold = origin.Gold
        };
    }
}
}
