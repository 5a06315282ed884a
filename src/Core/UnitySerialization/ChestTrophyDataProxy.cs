using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.UnitySerialization
{
    /// <summary>
    /// Serializable mirror of ChestTrophyData. The lowercase field name type matches the live
    /// object and is kept as it stands.
    /// </summary>
    [Serializable]
    public sealed class ChestTrophyDataProxy
    {
        public bool NotNull;

        public ChestTrophyType type;
        public int MinQuantity;
        public int MaxQuantity;

        public static bool IsNull(ChestTrophyDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        /// <summary>
        /// MinQuantity and MaxQuantity are copied without any check that the minimum is not greater
        /// than the maximum.
        /// </summary>
        public static implicit operator ChestTrophyData(ChestTrophyDataProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            return new ChestTrophyData
            {
                type = proxy.type,
                MinQuantity = proxy.MinQuantity,
                MaxQuantity = proxy.MaxQuantity,
            };
        }

        /// <summary>
        /// Any non-null origin is marked NotNull, even when every field holds zero.
        /// </summary>
        public static implicit operator ChestTrophyDataProxy(ChestTrophyData origin)
        {
            if (Equals(origin, null))
                return null;

            return new ChestTrophyDataProxy
            {
                NotNull = true,

                type = origin.type,
                MinQuantity = origin.MinQuantity,
                MaxQuantity = origin.MaxQuantity,
            };
        }        
    }
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
