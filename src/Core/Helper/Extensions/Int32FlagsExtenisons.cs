using System.Collections.Generic;


namespace Terminus.Core.Helper.Extensions
{

	/// <summary> Extension methods for <see cref="int"/>.
	/// </summary>
	public static class Int32FlagsExtenisons
	{

		/// <summary>Gets the specified flag(s).
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="flags">Flags.</param>
		public static bool Get( this int target, int flags )
		{
			// True when any bit of flags is set in target, not only when all are. A flags value of
			// 0 always gives false.
			return ( target & flags ) != 0;
		}



		/// <inheritdoc cref="Get"/>
		public static bool IsSet( this int target, int flags )
		{
			return Get ( target, flags );
		}



		/// <summary>Gets whether given flags are all unset.
		/// </summary>
		public static bool NotSet( this int target, int flags )
		{
			// True only when none of the given bits is set. For several flags this is not the same
			// as "not all set".
			return !Get ( target, flags );
		}



		/// <summary>Sets or clears the <paramref name="flags"/>.
		/// </summary>
		public static int Set( this int target, int flags, bool value )
		{
			return value ? Set ( target, flags ) : Clear ( target, flags );
		}



		/// <summary>Sets the <paramref name="flags"/>.
		/// </summary>
		public static int Set( this int target, int flags )
		{
			return target | flags;
		}



		/// <summary>Clears the <paramref name="flags"/>.
		/// </summary>
		public static int Clear( this int target, int flags )
		{
			return target & ~flags;
		}



		/// <summary>Get current set's flags(bits).
		/// </summary>
		public static IEnumerable<int> GetFlags(this int target)
		{
			var bits = 8 * sizeof(int);
			for (var i = 0; i < bits; ++i)
			{
				// When i is 31 this is the sign bit (int.MinValue), so a negative target always
				// yields that flag as well.
				var flag = 1 << i;
				if (target.IsSet(flag))
					yield return flag;
			}
		}



		/// <summary>Gets wheter the flags contains single bit.
		/// </summary>
		/// <returns><c>true</c> if current flags is single value; otherwise, <c>false</c>.</returns>
		/// <param name="target">Target.</param>
		public static bool IsSingle(this int target)
		{
			var count = 0;
			var bits = 8 * sizeof(int);
			for (var i = 0; i < bits; ++i)
			{
				var flag = 1 << i;
				if (target.IsSet(flag))
				{
					count += 1;
					if (count > 1)
						return false;
				}
			}
			// A target of 0 has no bits set and returns false, the same as a target with two or
			// more bits set.
			return count == 1;
		}

	}

}
