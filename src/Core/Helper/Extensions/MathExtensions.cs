using System;
using UnityEngine;


namespace Terminus.Core.Helper.Extensions
{

	/// <summary>Extension methods for math functionality.
	/// </summary>
	public static class MathExtensions
	{

		/// <summary>
		/// This is the policy every Round and RoundToInt32 overload uses when the caller passes
		/// none.
		/// </summary>
		public const IntRoundingPolicy
			DefaultRoundingPolicy = IntRoundingPolicy.Round;



		/// <summary>Round a number as specified by the given <see cref="IntRoundingPolicy"/>.
		/// </summary>
		public static double Round
		(
			this double d,
			IntRoundingPolicy policy = DefaultRoundingPolicy
		)
		{
			// A policy value outside the known cases maps to null and is turned into an
			// ArgumentOutOfRangeException.
			var func = GetRoundFunc ( policy );
			if (func == null)
				throw new ArgumentOutOfRangeException(nameof(policy), policy, null);

			return func ( d );
		}



		/// <inheritdoc cref="Round(double,IntRoundingPolicy)"/>
		public static float Round
		(
			this float s,
			IntRoundingPolicy policy = DefaultRoundingPolicy
		)
		{
			return Convert.ToSingle ( Round ( Convert.ToDouble ( s ), policy ) );
		}



		/// <inheritdoc cref="Round(double,IntRoundingPolicy)"/>
		public static int RoundToInt32
		(
			this double d,
			IntRoundingPolicy policy = DefaultRoundingPolicy
		)
		{
			// The cast truncates toward zero. With IntRoundingPolicy.None, 2.7 gives 2 and -2.7
			// gives -2.
			return ( int )Round ( d, policy );
		}



		/// <inheritdoc cref="Round(float,IntRoundingPolicy)"/>
		public static int RoundToInt32
		(
			this float s,
			IntRoundingPolicy policy = DefaultRoundingPolicy
		)
		{
			return RoundToInt32 ( ( double )s, policy );
		}



		/// <summary>Gets transformation function to round numbers as specified by the given <see cref="IntRoundingPolicy"/>.
		/// </summary>
		private static Func<double, double> GetRoundFunc( IntRoundingPolicy policy )
		{
			switch ( policy )
			{
				case IntRoundingPolicy.Ceiling:
					return Math.Ceiling;

				case IntRoundingPolicy.Round:
					// Math.Round with no mode rounds halves to the even neighbour, so 2.5 gives 2
					// and 3.5 gives 4.
					return Math.Round;

				case IntRoundingPolicy.Floor:
					return Math.Floor;

				case IntRoundingPolicy.None:
					return NoRounding;

				default:
					return null;
			}
		}



		private static double NoRounding( double d )
		{
			return d;
		}

		/// <summary>
		/// Gets whether <paramref name="value"/> is inside the <paramref name="range"/> (inclusive).
		/// </summary>
		public static bool Contains( this Range<int> range, int value )
		{
			return range.Min <= value && value <= range.Max;
		}



		/// <summary>
		/// Return <see cref="Range{T}"/> that encloses both <paramref name="range"/> and <paramref name="value"/>.
		/// </summary>
		public static Range<float> Extend( this Range<float> range, float value )
		{
			// Min and Max are reordered first, so a reversed range also works. Extending [5,1] by
			// 8 gives [1,8].
			float min = ( range.Min < range.Max ) ? range.Min : range.Max;
			float max = ( range.Min > range.Max ) ? range.Min : range.Max;
			if ( min > value )
				min = value;
			if ( max < value )
				max = value;
			return new Range< float >( min, max );
		}

			/// <summary>
		/// Gets whether <paramref name="value"/> is inside the <paramref name="range"/> (exclusive).
		/// </summary>
		public static bool Encloses( this Range<int> range, int value )
		{
			// Both ends are excluded. [1,3] encloses only the values strictly between 1 and 3, so
			// 2 counts but 1 and 3 do not.
			return range.Min < value && value < range.Max;
		}



		/// <summary>
		/// Gets whether <paramref name="value"/> is inside the <paramref name="range"/> (inclusive).
		/// </summary>
		public static bool Contains( this Range<float> range, float value )
		{
			return range.Min <= value && value <= range.Max;
		}



		/// <summary>
		/// Gets whether <paramref name="value"/> is inside the <paramref name="range"/> (exclusive).
		/// </summary>
		public static bool Encloses( this Range<float> range, float value )
		{
			return range.Min < value && value < range.Max;
		}



		/// <summary>
		/// Scales a <b>normalized</b> value to the real <paramref name="range"/> based on its min-value.
		/// </summary>
		/// <example>For a <paramref name="range"/> of [10, 20] and a <paramref name="normalizedValue"/>
		/// of 0.2, this method would return 12.</example>
		public static float Denormalize( this Range<float> range, float normalizedValue )
		{
			return normalizedValue * range.GetLength() + range.Min;
		}



		/// <summary>
		/// Normalizes a <paramref name="value "/> to the given <paramref name="range"/> based
		/// on its min-value.
		/// </summary>
		/// <example>For a <paramref name="range"/> of [10, 20] and a <paramref name="value"/>
		/// of 12, this method would return 0.2.</example>
		public static float Normalize( this Range<float> range, float value )
		{
			// A range of zero length divides by zero and yields NaN or infinity, not an exception.
			return ( value - range.Min ) / range.GetLength();
		}



		/// <summary>
		/// Normalizes a <paramref name="value "/> between <paramref name="min"/> and
		/// <paramref name="max"/> based on <paramref name="min"/>.
		/// </summary>
		/// <example>For a <paramref name="value"/> of 12 between a
		/// <paramref name="min"/> are <paramref name="max"/> of 10 and 20, this method would
		/// return 0.2.</example>
		public static float Normalize( float value, float min, float max )
		{
			// When min equals max this divides by zero, as in the range overload.
			return ( value - min ) / ( max - min );
		}

	/// <summary>
		/// Clamps a <paramref name="value"/> to the given <paramref name="range"/>.
		/// </summary>
		public static float Clamp( this Range<float> range, float value )
		{
			float min = range.Min;
			float max = range.Max;

			if ( value < min )
				value = min;
			else if ( value > max )
				value = max;

			return value;
		}
			/// <summary>
		/// Clamps a <paramref name="value"/> to the given <paramref name="range"/>.
		/// </summary>
		public static int Clamp( this Range<int> range, int value )
		{
			int min = range.Min;
			int max = range.Max;

			if ( value < min )
				value = min;
			else if ( value > max )
				value = max;

			return value;
		}



		/// <summary>
		/// Gets the distance between Max and Min.
		/// </summary>
		public static float GetLength( this Range<float> range )
		{
			return range.Max - range.Min;
		}



		/// <summary>
		/// Returns the absolute difference between two values. Fixes weird behaviour if
		/// original Mathf.Abs(from-to) was directly called instead.
		/// </summary>
		/// <remarks>The issue it's fixing is the different sign leading to incorrect absolute distance.</remarks>
		public static float GetAbsDelta( this float from, float to )
		{
			// For opposite signs the magnitudes add up. From -3 to 5 gives 5 + 3 = 8.
			float minFrom = Math.Min ( from, to );
			float maxTo = Math.Max ( from, to );
			return Math.Abs
			(
				Math.Abs ( maxTo ) +
				Math.Abs ( minFrom ) *
				( Math.Sign ( maxTo ) == Math.Sign ( minFrom ) ? -1 : 1 )
			);
		}

		
		public static bool Contains( this Range<double> range, double value)
		{
			return range.Min <= value && value <= range.Max;
		}
	}

}
