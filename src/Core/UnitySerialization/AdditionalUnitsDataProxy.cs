using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

#if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
namespace Terminus.Core.UnitySerialization
{
    /// <summary>
    /// Serializable mirror of AdditionalUnitsData. Units is stored as a list proxy but read back as
    /// an array through ConvertArray.
    /// </summary>
    [Serializable]
    public sealed class AdditionalUnitsDataProxy
    {
        public bool NotNull;

        public int Round;
        public int Side;
        public ListProxyString Units;

        public static bool IsNull(AdditionalUnitsDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        /// <summary>
        /// Round and Side are copied as plain ints. A proxy with NotNull false gives null even when
        /// these fields hold values.
        /// </summary>
        public static implicit operator AdditionalUnitsData(AdditionalUnitsDataProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            return new AdditionalUnitsData
            {
                Round = proxy.Round,
                Side = proxy.Side,
                Units = SerializationUtility.ConvertArray(proxy.Units, a=>a),
            };
        }

        /// <summary>
        /// A null origin gives a null proxy, not a proxy with NotNull false.
        /// </summary>
        public static implicit operator AdditionalUnitsDataProxy(AdditionalUnitsData origin)
        {
            if (Equals(origin, null))
                return null;

            return new AdditionalUnitsDataProxy
            {
                NotNull = true,

                Round = origin.Round,
                Side = origin.Side,
                Units = SerializationUtility.ConvertArray(origin.Units, a=>a),
            };
        }        
    }
}
#endif // #if UNITY_EDITOR || NIL_GUI_TREE_VALIDATE
