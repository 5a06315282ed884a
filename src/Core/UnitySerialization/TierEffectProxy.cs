/*
 * Converts a TierEffect between its live form and a serializable proxy. The Params mapping is
 * split into a keys list and a values list of strings, and the two are joined back on reading.
 */
using System;
using Terminus.Core.CTO.Upgrades;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class TierEffectProxy
    {
        public bool NotNull;

        public string Mode;
        public string Tag;
        public ListProxyString ParamsKeys;
        public ListProxyString ParamsValues;
        public string FormatTag;

        public static bool IsNull(TierEffectProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator TierEffect(TierEffectProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            // Params is rebuilt from ParamsKeys and ParamsValues together, so the two lists must
            // be kept in step when edited.
            return new TierEffect
            {
                Mode = proxy.Mode,
                Tag = proxy.Tag,
                Params = SerializationUtility.Convert<string, string, string, string>(proxy.ParamsKeys, proxy.ParamsValues, key=>key, value=>value),
                FormatTag = proxy.FormatTag,
            };
        }

        public static implicit operator TierEffectProxy(TierEffect origin)
        {
            if (Equals(origin, null))
                return null;

            // Built step by step because the Params step passes two of the proxy's fields by ref,
            // which an object initializer cannot do.
            var o = new TierEffectProxy();
            o.NotNull = true;
            o.Mode = origin.Mode;
            o.Tag = origin.Tag;
            SerializationUtility.Convert(origin.Params, k=>k, v=>v, ref o.ParamsKeys, ref o.ParamsValues);
            o.FormatTag = origin.FormatTag;
            return o;
        }        
    }
}
