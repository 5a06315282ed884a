using System.Collections;
using System.Collections.Generic;

namespace Terminus.Core.Helper.Collections
{
	/// <summary>A live read-only view of a collection, without a copy.
	/// </summary>
	public class ReadOnlyCollectionWrapper<T> : IReadOnlyCollection<T>
	{
		readonly ICollection<T> _collection;

		public ReadOnlyCollectionWrapper(ICollection<T> collection)
		{
			_collection = collection;
		}

		public int Count => _collection.Count;
		public IEnumerator<T> GetEnumerator() => _collection.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
