/*
 * Mirrors AnimationCommand for serialization: its keys are a list of rows, and each key in each
 * row is converted one by one through AnimationKeyProxy.
 */
using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
	/// <summary>
	/// Mirror of AnimationCommand; each row of keys is its own list proxy.
	/// </summary>
	[Serializable]
	public sealed class AnimationCommandProxy
	{
		public bool NotNull;
		/// <summary>
		/// Unity cannot serialize a list of lists directly, so each row is wrapped in its own list
		/// proxy.
		/// </summary>
		public ListProxyListProxyAnimationKeyProxy Keys;

		public static bool IsNull(AnimationCommandProxy proxy)
		{
			return proxy == null || !proxy.NotNull;
		}

		public static implicit operator AnimationCommand(AnimationCommandProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new AnimationCommand
			{
				Keys = SerializationUtility.Convert(proxy.Keys,
					row => SerializationUtility.Convert(row, (AnimationKeyProxy key) => (AnimationKey)key))
			};
		}

		public static implicit operator AnimationCommandProxy(AnimationCommand origin)
		{
			if (Equals(origin, null))
			{
				return null;
			}
			return new AnimationCommandProxy
			{
				NotNull = true,
				Keys = SerializationUtility.Convert(origin.Keys,
					row => (ListProxyAnimationKeyProxy)SerializationUtility.Convert(row, (AnimationKey key) => (AnimationKeyProxy)key))
			};
		}
	}
}
