using System.Collections.Generic;


namespace Terminus.Core.Helper.Collections
{

	/// <summary>Additional extension methods to collections.
	/// </summary>
	public static class CollectionExtensions
	{

		/// <summary>Adds enumeration of items.
		/// </summary>
		public static void Enqueue<T>( this Queue<T> queue, IEnumerable<T> items )
		{
			// Items are enumerated once and added in enumeration order.
			foreach ( var item in items )
				queue.Enqueue ( item );
		}



		/// <summary>Pushes enumeration of items.
		/// </summary>
		public static void Push<T>( this Stack<T> stack, IEnumerable<T> items )
		{
			// The last enumerated item ends on top. Pushing 1, 2, 3 means the first Pop returns 3.
			foreach ( var item in items )
				stack.Push ( item );
		}

	}
}
