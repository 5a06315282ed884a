/*
 * Square ring of grid positions around Center, built from two boxes. Contains and GetPositions
 * both keep what lies in Outer but not in Inner.
 */
using System.Collections.Generic;
using System.Linq;

namespace Terminus.Core.Helper.Shapes
{
    // Конверт внешней оболочки
    // Как Rect с выдолбленой серединой
    public struct IntFrame : IIntShape
    {
        public readonly IntVector2 Center;
        public readonly int MinDistance;
        public readonly int MaxDistance;

        public IntFrame(IntVector2 center, int minDistance, int maxDistance)
        {
            this.Center = center;
            this.MinDistance = minDistance;
            this.MaxDistance = maxDistance;
        }

        public IntVectorBounds2 Outer
        {
            get
            {
                // The half-width is MinDistance + MaxDistance, so center (0,0) with 1 and 1 spans
                // -2..2 on each axis.
                IntVector2 max = (MinDistance + MaxDistance) * IntVector2.One;
                return new IntVectorBounds2(Center - max, Center + max);
            }
        }

        public IntVectorBounds2 Inner
        {
            get
            {
                // The half-width is MinDistance - 1. MinDistance 1 leaves only the center, so the
                // example keeps 24 of 25 cells. MinDistance 0 puts Min above Max, an empty box,
                // and then nothing is cut out.
                IntVector2 max = IntVector2.One * (MinDistance - 1);
                return new IntVectorBounds2(Center - max, Center + max);
            }
        }

        public bool Contains(IntVector2 position)
        {
            if (Inner.Contains(position))
                return false;
            else
                return Outer.Contains(position);
        }
        
        public IEnumerable<IntVector2> GetPositions()
        {
            // Reads both boxes once, then scans the outer box column by column and skips the cells
            // of the inner one.
            var coordBounds = Outer;
            var innerCoordBounds = Inner;
            for (int x = coordBounds.Min.x; x <= coordBounds.Max.x; x++)
                for (int y = coordBounds.Min.y; y <= coordBounds.Max.y; y++)
                {
                    var position = new IntVector2(x, y);
                    if (innerCoordBounds.Contains(position) == true)
                        continue;
                    
                    yield return position;
                }
        }
    }
}
