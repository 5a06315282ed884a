/*
 * Adds Linq-style iteration helpers to sequences: a plain ForEach, one that also passes each
 * item's index, an emptiness check on lists, and ForEachSafe, which keeps going past items whose
 * callback throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class EnumerableExtensions
    {
        #region ForEach

        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach(T item in enumerable)
            {
                action.Invoke(item);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T, int> action)
        {
            // Counts items in enumeration order, so the first item is passed 0, the second 1, and
            // so on.
            int index = 0;
            foreach(T item in enumerable)
            {
                action.Invoke(item, index);

                ++index;
            }
        }

        #endregion

        public static bool IsEmpty<T>(this IList<T> list)
        {
            return list.Count == 0;
        }

        public static void ForEachSafe<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            // A null sequence is a silent no-op here, whereas the plain ForEach would throw when
            // enumerating it.
            if(enumerable == null)
            {
                return;
            }
            foreach(T item in enumerable)
            {
                try
                {
                    action.Invoke(item);
                }
                catch(Exception e)
                {
                    // The exception is logged and the loop moves on, so one failing item does not
                    // stop the rest.
                    Debug.LogException(e);
                }
            }
        }
    }
}
