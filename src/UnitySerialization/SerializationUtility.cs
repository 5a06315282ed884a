using System;
using System.Collections.Generic;
using System.Linq;

namespace Terminus.UnitySerialization
{
	/// <summary>
	/// Converts lists and dictionaries between config types and their proxies; null stays null.
	/// The to-proxy forms take IEnumerable, which a ListProxy is not, so no call is ambiguous.
	/// </summary>
	public static class SerializationUtility
	{
		public static List<TOut> Convert<TIn, TOut>(ListProxy<TIn> src, Func<TIn, TOut> convert)
		{
			return src?.List?.Select(convert).ToList();
		}

		public static List<TOut> Convert<TIn, TOut>(IEnumerable<TIn> src, Func<TIn, TOut> convert)
		{
			return src?.Select(convert).ToList();
		}

		public static TOut[] ConvertArray<TIn, TOut>(ListProxy<TIn> src, Func<TIn, TOut> convert)
		{
			return src?.List?.Select(convert).ToArray();
		}

		public static TOut[] ConvertArray<TIn, TOut>(IEnumerable<TIn> src, Func<TIn, TOut> convert)
		{
			return src?.Select(convert).ToArray();
		}

		/// <summary>
		/// Pairs keys and values by index; extra entries of the longer list are dropped and a
		/// repeated key keeps its last value.
		/// </summary>
		public static Dictionary<TKeyOut, TValueOut> Convert<TKeyIn, TValueIn, TKeyOut, TValueOut>(
			ListProxy<TKeyIn> keys, ListProxy<TValueIn> values, Func<TKeyIn, TKeyOut> convertKey,
			Func<TValueIn, TValueOut> convertValue)
		{
			if (keys?.List == null || values?.List == null)
			{
				return null;
			}
			var result = new Dictionary<TKeyOut, TValueOut>();
			for (var i = 0; i < Math.Min(keys.List.Count, values.List.Count); i++)
			{
				result[convertKey(keys.List[i])] = convertValue(values.List[i]);
			}
			return result;
		}

		/// <summary>
		/// Splits a dictionary into a key list and a value list in matching order.
		/// </summary>
		public static void Convert<TKeyIn, TValueIn, TKeyOut, TValueOut, TKeyList, TValueList>(
			IDictionary<TKeyIn, TValueIn> src, Func<TKeyIn, TKeyOut> convertKey,
			Func<TValueIn, TValueOut> convertValue, ref TKeyList keys, ref TValueList values)
			where TKeyList : ListProxy<TKeyOut>, new()
			where TValueList : ListProxy<TValueOut>, new()
		{
			if (src == null)
			{
				keys = null;
				values = null;
				return;
			}
			keys = new TKeyList();
			values = new TValueList();
			foreach (var pair in src)
			{
				keys.List.Add(convertKey(pair.Key));
				values.List.Add(convertValue(pair.Value));
			}
		}
	}
}
