using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.UnitySerialization
{
    /// <summary>
    /// Serializable mirror of ChestTrophiesData, with two lists of trophy entries: Contain and
    /// MayContain.
    /// </summary>
    [Serializable]
    public sealed class ChestTrophiesDataProxy
    {
        public bool NotNull;

        public string Id;
        public ListProxyChestTrophyDataProxy Contain;
        public ListProxyChestTrophyDataProxy MayContain;

        public static bool IsNull(ChestTrophiesDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        /// <summary>
        /// Each list entry converts through the ChestTrophyDataProxy operator, so an entry with
        /// NotNull false becomes a null item in the list rather than being dropped.
        /// </summary>
        public static implicit operator ChestTrophiesData(ChestTrophiesDataProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            return new ChestTrophiesData
            {
                Id = proxy.Id,
                Contain = SerializationUtility.Convert<ChestTrophyDataProxy, ChestTrophyData>(proxy.Contain, a=>a),
                MayContain = SerializationUtility.Convert<ChestTrophyDataProxy, ChestTrophyData>(proxy.MayContain, a=>a),
            };
        }

        /// <summary>
        /// Contain and MayContain convert separately and keep their own order.
        /// </summary>
        public static implicit operator ChestTrophiesDataProxy(ChestTrophiesData origin)
        {
            if (Equals(origin, null))
                return null;

            return new ChestTrophiesDataProxy
            {
                NotNull = true,

                Id = origin.Id,
                Contain = SerializationUtility.Convert<ChestTrophyData, ChestTrophyDataProxy>(origin.Contain, a=>a),
                MayContain = SerializationUtility.Convert<ChestTrophyData, ChestTrophyDataProxy>(origin.MayContain, a=>a),
            };
        }        
    }
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
