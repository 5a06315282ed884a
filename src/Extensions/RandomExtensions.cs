using System.Collections.Generic;

namespace Terminus.Extensions
{
	public static class RandomExtensions
	{
		static readonly System.Random _random = new System.Random();

		/// <summary>
		/// A uniformly random element; the list must not be empty.
		/// </summary>
		public static T GetRandom<T>(this IList<T> list) => list[_random.Next(list.Count)];
	}
}
