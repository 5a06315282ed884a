/*
 * Extension helpers for collections: bulk add, popping or dequeuing up to a target item, lookups
 * that fall back to a default, and reference exclusion.
 */
using System.Collections.Generic;
using System.Linq;

namespace Terminus.Extensions
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// Adds items one at a time, so items added before an exception thrown during enumeration
		/// stay in the collection.
		/// </summary>
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> enumerable)
        {
            foreach (T item in enumerable)
                collection.Add(item);
        }
        
        /// <summary>
        /// Lazy: nothing is popped until the result is enumerated, and the target stays on the
        /// stack. With a stack of a, b, c (top first) and target c, it yields a and b. If the
        /// target is absent, Peek throws once the stack is empty.
        /// </summary>
        public static IEnumerable<T> PopTo<T>(this Stack<T> stack, T target)
        {
            while (true)
			{
				if (Equals(stack.Peek(), target))
                    yield break;
                yield return stack.Pop();
            }
        }
        
        /// <summary>
        /// Unlike PopTo, the target is also removed and yielded. With a queue of a, b, c and target
        /// b, it yields a and b and leaves c.
        /// </summary>
        public static IEnumerable<T> DequeueTo<T>(this Queue<T> queue, T target)
        {
	        T dequeued;
	        do
	        {
		        dequeued = queue.Dequeue();
		        yield return dequeued;
	        }
	        while (!Equals(dequeued, target));
        }
        
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue @default = default)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : @default;
        }

        /// <summary>
        /// A null index returns the default without touching the list.
        /// </summary>
        public static T GetValueOrDefault<T>(this IList<T> list, int? index, T defaultValue = default)
        {
            return index.HasValue ? list.GetValueOrDefault(index.Value, defaultValue) : defaultValue;
        }

        /// <summary>
        /// A null list or an index rejected by IsValidIndex returns the default instead of
        /// throwing.
        /// </summary>
        public static T GetValueOrDefault<T>(this IList<T> list, int index, T defaultValue = default)
        {
            if (list == null)
                return defaultValue;

            return list.IsValidIndex(index) ? list[index] : defaultValue;
        }
        
        /// <summary>
        /// Because T is a class, != compares references, so an equal but distinct object is kept.
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> enumerable, T value) where T : class
        {
            return enumerable.Where(t => t != value);
        }
	}
}
