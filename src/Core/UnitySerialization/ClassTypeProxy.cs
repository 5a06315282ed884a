/*
 * Converts ClassType to and from a Unity-serializable proxy, storing ExtraStrideLength as a long
 * and splitting the Tiers map into separate key and value lists. On the way back, the two tier
 * lists are joined into a map, and each value list goes through a nested
 * SerializationUtility.Convert call. NotNull decides whether a proxy stands for an object at all.
 */
using System;
using Terminus.Core;
using Terminus.Core.Configs;
using Terminus.Core.UnitySerialization;
using Terminus.UnitySerialization;
using UnityEngine;

namespace Terminus.Core.UnitySerialization
{
	[System.Serializable]
	public sealed class ClassTypeProxy
	{
		public bool NotNull;
		public string Title;
		public string Type;
		public long ExtraStrideLength;
		public ListProxyString Buttons;
		public ListProxyString Abilities;
		/// <summary>
		/// Holds the Tiers keys, and TiersValues holds their values; the two are always passed to
		/// Convert together, in both directions.
		/// </summary>
		public ListProxyInt32 TiersKeys;
		public ListProxyListProxyString TiersValues;
		
		public static bool IsNull(ClassTypeProxy proxy)
		{
			if (proxy == null)
			{
				return true;
			}
			return !proxy.NotNull;
		}
		
		public static implicit operator ClassType(ClassTypeProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new ClassType
			{
				Title = proxy.Title,
				Type = proxy.Type,
				ExtraStrideLength = (uint)proxy.ExtraStrideLength,
				Buttons = SerializationUtility.Convert(proxy.Buttons, a => a),
				Abilities = SerializationUtility.Convert(proxy.Abilities, a => a),
				Tiers = SerializationUtility.Convert(proxy.TiersKeys, proxy.TiersValues, key => key, value => SerializationUtility.Convert(value, a => a))
			};
		}

		public static implicit operator ClassTypeProxy(ClassType origin)
		{
			if (Equals(origin, null))
			{
				return null;
			}
			var proxyInstance = new ClassTypeProxy();
			proxyInstance.NotNull = true;
			proxyInstance.Title = origin.Title;
			proxyInstance.Type = origin.Type;
			proxyInstance.ExtraStrideLength = origin.ExtraStrideLength;
			proxyInstance.Buttons = SerializationUtility.Convert(origin.Buttons, a => a);
			proxyInstance.Abilities = SerializationUtility.Convert(origin.Abilities, a => a);
			// Splits the Tiers map into matching key and value lists through ref parameters,
			// filling the proxy fields directly.
			SerializationUtility.Convert(origin.Tiers, k => k, v => (ListProxyString)SerializationUtility.Convert(v, a => a), ref proxyInstance.TiersKeys, ref proxyInstance.TiersValues);
			return proxyInstance;
		}
	}
}
