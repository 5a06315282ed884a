/*
 * Tells whether an index lies within a list: for three items, 0 to 2.
 */
using System.Collections.Generic;

namespace Terminus.Extensions
{
    public static class ListExtensions
    {
        public static bool IsValidIndex<T>(this IList<T> list, int index)
        {
            return index >= 0 && index < list.Count;
        }
    }
}
