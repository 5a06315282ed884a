/*
 * Converts an Upgrade between its live form and a serializable proxy, storing the Effects mapping
 * as a list of int keys and a list of TierEffectProxy values.
 */
using System;
using Terminus.Core.CTO.Upgrades;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class UpgradeProxy
    {
        public bool NotNull;

        public string Id;
        public string Type;
        public string Ability;
        public string Icon;
        public ListProxyInt32 EffectsKeys;
        public ListProxyTierEffectProxy EffectsValues;

        public static bool IsNull(UpgradeProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator Upgrade(UpgradeProxy proxy)
        {
            if (IsNull(proxy))
                return null;
            // Each effect value converts through TierEffectProxy, so an entry with NotNull false
            // becomes a null TierEffect under its key.
            return new Upgrade
            {
                Id = proxy.Id,
                Type = proxy.Type,
                Ability = proxy.Ability,
                Icon = proxy.Icon,
                Effects = SerializationUtility.Convert<int, TierEffectProxy, int, TierEffect>(proxy.EffectsKeys, proxy.EffectsValues, key=>key, value=>value),
            };
        }

        public static implicit operator UpgradeProxy(Upgrade origin)
        {
            if (Equals(origin, null))
                return null;

            var o = new UpgradeProxy();
            o.NotNull = true;
            o.Id = origin.Id;
            o.Type = origin.Type;
            o.Ability = origin.Ability;
            o.Icon = origin.Icon;
            // Each TierEffect becomes a TierEffectProxy through its implicit operator, which also
            // splits that effect's own Params. The type arguments name both list proxy types used
            // as ref targets.
            SerializationUtility.Convert<int, TierEffect, int, TierEffectProxy, ListProxyInt32, ListProxyTierEffectProxy>(origin.Effects, k=>k, v=>v, ref o.EffectsKeys, ref o.EffectsValues);
            return o;
        }        
    }
}
