/*
 * Helpers that filter nulls out of sequences and skip work on empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Terminus.Extensions
{
	public static class ArrayExtensions
	{
		/// <summary>
		/// Returns the same array instance when it holds no nulls, and a new filtered array
		/// otherwise.
		/// </summary>
		public static T[] RemoveNullItems<T>(this T[] array) where T : class
		{
			return array.Any(item => item == null)
				? array.Where(item => item != null).ToArray()
				: array;
		}

		public static IEnumerable<T> RemoveNullItems<T>(this IEnumerable<T> enumerable) where T : class
		{
			return enumerable.Where(item => item != null);
		}

		/// <summary>
		/// A null or empty list is a no-op.
		/// </summary>
		public static void ForEachSafe<T>(this List<T> list, Action<T> action)
		{
			if (list == null || list.Count == 0)
				return;
			list.ForEach(action);
		}
	}
}
