/*
 * Pair of Min and Max values of any type, with no check that they are in order.
 */
namespace Terminus.Core.Helper
{
    public struct Range<T>
    {
        public readonly T Min;
        public readonly T Max;

        public Range(T value)
        {
            Max = Min = value;
        }

        public Range(T min, T max)
        {
            this.Min = min;
            this.Max = max;
        }

        public override string ToString()
        {
            // object.Equals also copes with null values. Range(3) prints 3 and Range(2, 5) prints
            // 2..5.
            if (object.Equals(Min, Max))
                return $"{Min}";
            else
                return $"{Min}..{Max}";
        }
    }
}
