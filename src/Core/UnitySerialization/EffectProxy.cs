/*
 * Turns an AbilityEffect into a serializable proxy and back: the name and tag are copied, and the
 * Params map is split into two string lists and rebuilt from them.
 */
using System;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
	/// <summary>
	/// Mirror of one AbilityEffect; its Params are kept as parallel key and value lists.
	/// </summary>
	[Serializable]
	public sealed class EffectProxy
	{
		public bool NotNull;
		public string Name;
		public string Tag;
		/// <summary>
		/// Keys and values pair up by index; the ref call in the conversion from AbilityEffect
		/// fills both lists together.
		/// </summary>
		public ListProxyString ParamsKeys;
		public ListProxyString ParamsValues;

		public static bool IsNull(EffectProxy proxy)
		{
			return proxy == null || !proxy.NotNull;
		}

		public static implicit operator AbilityEffect(EffectProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new AbilityEffect
			{
				Name = proxy.Name,
				Tag = proxy.Tag,
				Params = SerializationUtility.Convert(proxy.ParamsKeys, proxy.ParamsValues, (string k) => k, (string v) => v)
			};
		}

		public static implicit operator EffectProxy(AbilityEffect origin)
		{
			if (Equals(origin, null))
			{
				return null;
			}
			var proxy = new EffectProxy { NotNull = true, Name = origin.Name, Tag = origin.Tag };
			SerializationUtility.Convert(origin.Params, k => k, v => v, ref proxy.ParamsKeys, ref proxy.ParamsValues);
			return proxy;
		}
	}
}
