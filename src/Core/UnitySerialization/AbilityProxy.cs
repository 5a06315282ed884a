/*
 * Converts an Ability to and from a serializable proxy through two implicit operators; its effects
 * go through EffectProxy one by one, and null maps to and from a proxy whose NotNull is false.
 */
using System;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
	/// <summary>
	/// Mirror of an Ability as the config describes it: id, type, hp cost and effects.
	/// </summary>
	[Serializable]
	public sealed class AbilityProxy
	{
		/// <summary>
		/// Unity's serializer keeps no nulls for such fields, so this flag tells a stored ability
		/// from an empty default; IsNull checks it.
		/// </summary>
		public bool NotNull;
		public string Id;
		public string Type;
		public int Costhp;
		public ListProxyEffectProxy Effects;

		public static bool IsNull(AbilityProxy proxy)
		{
			return proxy == null || !proxy.NotNull;
		}

		public static implicit operator Ability(AbilityProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new Ability
			{
				Id = proxy.Id,
				Type = proxy.Type,
				Costhp = proxy.Costhp,
				Effects = SerializationUtility.Convert(proxy.Effects, (EffectProxy e) => (AbilityEffect)e)
			};
		}

		public static implicit operator AbilityProxy(Ability origin)
		{
			if (Equals(origin, null))
			{
				return null;
			}
			return new AbilityProxy
			{
				NotNull = true,
				Id = origin.Id,
				Type = origin.Type,
				Costhp = origin.Costhp,
				Effects = SerializationUtility.Convert(origin.Effects, (AbilityEffect e) => (EffectProxy)e)
			};
		}
	}
}
