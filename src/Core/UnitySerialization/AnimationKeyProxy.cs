/*
 * Mirrors AnimationKey, a name and a time, for serialization; both operators copy the two fields
 * and map null to and from an unset proxy.
 */
using System;
using Terminus.Core.Configs;

namespace Terminus.Core.UnitySerialization
{
	[Serializable]
	public sealed class AnimationKeyProxy
	{
		/// <summary>
		/// False on a default instance, which IsNull and the conversion to AnimationKey treat as
		/// null.
		/// </summary>
		public bool NotNull;
		public string Name;
		public float Time;

		public static bool IsNull(AnimationKeyProxy proxy)
		{
			return proxy == null || !proxy.NotNull;
		}

		public static implicit operator AnimationKey(AnimationKeyProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new AnimationKey { Name = proxy.Name, Time = proxy.Time };
		}

		public static implicit operator AnimationKeyProxy(AnimationKey origin)
		{
			if (Equals(origin, null))
			{
				return null;
			}
			return new AnimationKeyProxy { NotNull = true, Name = origin.Name, Time = origin.Time };
		}
	}
}
