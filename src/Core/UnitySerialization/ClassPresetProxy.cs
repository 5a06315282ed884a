/*
 * Converts ClassPreset to and from a Unity-serializable proxy that holds its Id and six integer
 * stats, copying field for field through implicit operators.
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
	public sealed class ClassPresetProxy
	{
		/// <summary>
		/// Only the conversion from ClassPreset sets this; a proxy with it false converts to a null
		/// ClassPreset.
		/// </summary>
		public bool NotNull;
		public string Id;
		public int Hp;
		public int At;
		public int Stride;
		public int Range;
		public int Resist;
		public int Coat;
		
		public static bool IsNull(ClassPresetProxy proxy)
		{
			if (proxy == null)
			{
				return true;
			}
			return !proxy.NotNull;
		}
		
		public static implicit operator ClassPreset(ClassPresetProxy proxy)
		{
			if (IsNull(proxy))
			{
				return null;
			}
			return new ClassPreset
			{
				Id = proxy.Id,
				Hp = proxy.Hp,
				At = proxy.At,
				Stride = proxy.Stride,
				Range = proxy.Range,
				Resist = proxy.Resist,
				Coat = proxy.Coat
			};
		}

		public static implicit operator ClassPresetProxy(ClassPreset origin)
		{
			// A null ClassPreset gives a null proxy, not one with NotNull false.
			if (Equals(origin, null))
			{
				return null;
			}
			return new ClassPresetProxy
			{
				NotNull = true,
				Id = origin.Id,
				Hp = origin.Hp,
				At = origin.At,
				Stride = origin.Stride,
				Range = origin.Range,
				Resist = origin.Resist,
				Coat = origin.Coat
			};
		}
	}
}
