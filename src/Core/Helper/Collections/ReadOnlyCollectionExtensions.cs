using System.Collections.Generic;
using System.Linq;


namespace Terminus.Core.Helper.Collections
{

	/// <summary>Adds read only objects to collections.
	/// </summary>
	public static class ReadOnlyCollectionExtensions
	{

		/// <summary>Converts <see cref="ICollection{T}"/> to <see cref="IReadOnlyCollection{T}"/> without copying.
		/// </summary>
		public static IReadOnlyCollection< T > AsReadOnly< T >( ICollection< T > collection )
		{
			// An existing wrapper is returned as it is, so nothing is wrapped twice. Later changes
			// to the source collection show through the wrapper.
			return collection as ReadOnlyCollectionWrapper< T >
			       ?? new ReadOnlyCollectionWrapper< T >( collection );
		}



		/// <summary>Converts <see cref="IList{T}"/> to <see cref="IReadOnlyList{T}"/> without copying.
		/// </summary>
		public static IReadOnlyList<T> AsReadOnly<T>(IList<T> list)
		{
			return list as ReadOnlyListWrapper<T> ?? new ReadOnlyListWrapper<T>(list);
		}

		/// <summary>Converts <see cref="IEnumerable{T}"/> to <see cref="IReadOnlyList{T}"/> by making new list.
		/// </summary>
		public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> enumerable)
		{
			// An IList is wrapped without copying, so later changes to it stay visible. Any other
			// sequence is copied into an array snapshot.
			var list = enumerable as IList<T> ?? enumerable.ToArray();
			return new ReadOnlyListWrapper<T>(list);
		}
	}

}
