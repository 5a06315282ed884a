/*
 * Diamond of grid positions whose Manhattan distance from Center is at most Radius.
 */
using System.Collections.Generic;

namespace Terminus.Core.Helper
{
    public struct IntRhombus : IIntShape
    {
        public readonly IntVector2 Center;
        public readonly int Radius;

        public IntRhombus(IntVector2 center, int radius)
        {
            this.Center = center;
            this.Radius = radius;
        }

        public bool Contains(IntVector2 position)
        {
            var absSum = GetAbsComponentsSum(position - Center);
            // The left test always holds for a sum of absolute values, so only Radius limits the
            // shape, and a negative Radius contains nothing.
            return 0 <= absSum && absSum <= Radius;
        }

        public IEnumerable<IntVector2> GetPositions()
        {
            return GetPositions(Center, Radius);
        }

        /// <summary>
        /// Scans the enclosing square of side 2*radius+1 and keeps the cells within the distance.
        /// Radius 1 around (0,0) yields (-1,0), (0,-1), (0,0), (0,1) and (1,0), and in general
        /// there are 2r²+2r+1 cells.
        /// </summary>
        public static IEnumerable<IntVector2> GetPositions(IntVector2 center, int radius)
        {
            var coordBounds = new IntVectorBounds2(center - IntVector2.One * radius, center + IntVector2.One * radius);
            for (int x = coordBounds.Min.x; x <= coordBounds.Max.x; ++x)
            {
                for (int y = coordBounds.Min.y; y <= coordBounds.Max.y; ++y)
                {
                    var position = new IntVector2(x, y);
                    var absSum = GetAbsComponentsSum(position - center);
                    if (0 <= absSum && absSum <= radius)
                    {
                        yield return position;
                    }
                }
            }
        }

        static int GetAbsComponentsSum(IntVector2 v)
        {
            var a = v.Abs;
            return a.x + a.y;
        }
    }
}
