/*
 * Inclusive axis-aligned box of grid positions. The constructor keeps the corners as given, so a
 * Min above Max contains nothing.
 */
using System.Linq;

namespace Terminus.Core.Helper
{
    public struct IntVectorBounds2
    {
        public readonly IntVector2 Min;
        public readonly IntVector2 Max;
        
        public IntVectorBounds2(IntVector2 min, IntVector2 max)
        {
            this.Min = min;
            this.Max = max;
        }
        
        public bool Contains(IntVector2 v)
        {
            return Min.x <= v.x && Max.x >= v.x && Min.y <= v.y && Max.y >= v.y;
        }
        
        /// <summary>
        /// Returns itself when p is already inside; otherwise it widens the box through
        /// IntVector2.Min and IntVector2.Max so that it takes in p.
        /// </summary>
        public IntVectorBounds2 Enclose(IntVector2 p)
        {
            if (Contains(p))
                return this;

            var newMin = IntVector2.Min(Min, p);
            var newMax = IntVector2.Max(Max, p);
            return new IntVectorBounds2(newMin, newMax);
        }

        /// <summary>
        /// Orders the two points per axis: (3,1) and (0,4) give (0,1)-(3,4).
        /// </summary>
        public static IntVectorBounds2 Determine(IntVector2 p1, IntVector2 p2)
        {
            var min = new IntVector2(System.Math.Min(p1.x, p2.x), System.Math.Min(p1.y, p2.y));
            var max = new IntVector2(System.Math.Max(p1.x, p2.x), System.Math.Max(p1.y, p2.y));
            return new IntVectorBounds2(min, max);
        }

    }
}
