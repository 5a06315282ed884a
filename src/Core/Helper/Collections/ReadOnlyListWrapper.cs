using System.Collections;
using System.Collections.Generic;

namespace Terminus.Core.Helper.Collections
{
	/// <summary>A live read-only view of a list, without a copy.
	/// </summary>
	public class ReadOnlyListWrapper<T> : IReadOnlyList<T>
	{
		readonly IList<T> _list;

		public ReadOnlyListWrapper(IList<T> list)
		{
			_list = list;
		}

		public T this[int index] => _list[index];
		public int Count => _list.Count;
		public IEnumerator<T> GetEnumerator() => _list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
