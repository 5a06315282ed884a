/*
 * Converts UnitOverride between its live form and a serializable proxy. Source, Hp and At are
 * copied, the add and remove ability lists pass through SerializationUtility.Convert, and the
 * Upgrade mapping is split into string keys and int values.
 */
using System;
using Terminus.Core.CTO.Battle;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class UnitOverrideProxy
    {
        public bool NotNull;

        public string Source;
        public int Hp;
        public int At;
        public ListProxyString AddAbility;
        public ListProxyString RemoveAbility;
        /// <summary>
        /// UpgradeKeys and UpgradeValues together hold the Upgrade mapping. One Convert call writes
        /// them and another reads them, so an edit to one must be matched in the other.
        /// </summary>
        public ListProxyString UpgradeKeys;
        public ListProxyInt32 UpgradeValues;

        public static bool IsNull(UnitOverrideProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator UnitOverride(UnitOverrideProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            return new UnitOverride
            {
                Source = proxy.Source,
                Hp = proxy.Hp,
                At = proxy.At,
                AddAbility = SerializationUtility.Convert<string, string>(proxy.AddAbility, a=>a),
                RemoveAbility = SerializationUtility.Convert<string, string>(proxy.RemoveAbility, a=>a),
                Upgrade = SerializationUtility.Convert<string, int, string, int>(proxy.UpgradeKeys, proxy.UpgradeValues, key=>key, value=>value),
            };
        }

        public static implicit operator UnitOverrideProxy(UnitOverride origin)
        {
            if (Equals(origin, null))
                return null;

            // Filled step by step because the Upgrade step passes UpgradeKeys and UpgradeValues by
            // ref, which an object initializer cannot do.
            var o = new UnitOverrideProxy();
            o.NotNull = true;

            o.Source = origin.Source;
            o.Hp = origin.Hp;
            o.At = origin.At;
            o.AddAbility = SerializationUtility.Convert<string, string>(origin.AddAbility, a=>a);
            o.RemoveAbility = SerializationUtility.Convert<string, string>(origin.RemoveAbility, a=>a);
            SerializationUtility.Convert(origin.Upgrade, k=>k, v=>v, ref o.UpgradeKeys, ref o.UpgradeValues);
            return o;
        }        
    }
}
