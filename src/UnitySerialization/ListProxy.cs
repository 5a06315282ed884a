using System;
using System.Collections.Generic;

namespace Terminus.UnitySerialization
{
	/// <summary>
	/// A list the engine's serializer can store; typed subclasses close the generic for it.
	/// </summary>
	[Serializable]
	public class ListProxy<T>
	{
		public List<T> List;

		public ListProxy()
		{
			List = new List<T>();
		}

		public ListProxy(List<T> list)
		{
			List = list ?? new List<T>();
		}

		public ListProxy(IEnumerable<T> items)
		{
			List = items == null ? new List<T>() : new List<T>(items);
		}
	}
}
