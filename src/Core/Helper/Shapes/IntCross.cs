/*
 * Plus-shaped set of grid positions: those on the center's row or column whose distance along that
 * line falls inside an IntBounds.
 */
using System.Collections.Generic;
using System.Linq;

namespace Terminus.Core.Helper.Shapes
{
    public struct IntCross : IIntShape
    {
        readonly IntVector2 _center;
        readonly IntBounds _bounds;

        public IntCross(IntVector2 center, IntBounds bounds)
        {
            _center = center;
            _bounds = bounds;
        }
        
        public bool Contains(IntVector2 position)
        {
            return Contains(_center, _bounds, position);
        }
        
        public IEnumerable<IntVector2> GetPositions()
        {
            return GetPositions(_center, _bounds);
        }

        /// <summary>
        /// True when the two points share an x or a y, which also holds for the center itself.
        /// </summary>
        static bool Aligned(IntVector2 one, IntVector2 two)
        {
            return one.x == two.x || one.y == two.y;
        }

        public static bool Contains(IntVector2 center, IntBounds bounds, IntVector2 position)
        {
            // Example: center (0,0) with bounds (1, 2) holds (±1,0), (±2,0), (0,±1) and (0,±2),
            // eight cells. A point such as (1,1) fails the alignment test.
            return Aligned(center, position) && Contains(bounds, (position - center).Abs);
        }
        
        public static IEnumerable<IntVector2> GetPositions(IntVector2 center, IntBounds bounds)
        {
            // Scans the square that reaches bounds.Max from the center on each axis and keeps what
            // Contains accepts, so the results come column by column.
            var coordBounds = new IntVectorBounds2(center - bounds.Max, center + bounds.Max);
            for (int x = coordBounds.Min.x; x <= coordBounds.Max.x; ++x)
            for (int y = coordBounds.Min.y; y <= coordBounds.Max.y; ++y)
            {
                var position = new IntVector2(x, y);
                if (Contains(center, bounds, position))
                    yield return position;
            }
        }

        public static bool Contains(IntBounds bounds, IntVector2 v)
        {
            // One part of an aligned offset is 0, so their sum is its length along the line. So when
            // bounds.Min > 0 the center itself is kept only if 0 falls in bounds.
            return bounds.Contains(v.x + v.y);
        }
    }
}
