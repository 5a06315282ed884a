/*
 * Axis-aligned rectangle of grid positions, backed by IntVectorBounds2 and inclusive on every
 * edge.
 */
using System.Collections.Generic;
using System.Linq;

namespace Terminus.Core.Helper
{
    public struct IntRect : IIntShape
    {
        private readonly IntVectorBounds2 _bounds;

        public IntRect(IntVectorBounds2 bounds)
        {
            _bounds = bounds;
        }

        public IntRect(IntVector2 min, IntVector2 max)
        {
            _bounds = new IntVectorBounds2(min, max);
        }

        public IntVector2 Min => _bounds.Min;

        public IntVector2 Max => _bounds.Max;

        public bool Contains(IntVector2 position)
        {
            return _bounds.Contains(position);
        }

        public IEnumerable<IntVector2> GetCorners()
        {
            return GetCorners(Min, Max);
        }

        public IEnumerable<IntVector2> GetPositions()
        {
            return GetPositions(Min, Max);
        }

        /// <summary>
        /// Walks around the rectangle starting at min. For (0,0)-(2,1) it yields (0,0), (0,1),
        /// (2,1) and (2,0), and a rectangle of zero width repeats corners.
        /// </summary>
        public static IEnumerable<IntVector2> GetCorners(IntVector2 min, IntVector2 max)
        {
            yield return min;
            yield return new IntVector2(min.x, max.y);
            yield return max;
            yield return new IntVector2(max.x, min.y);
        }

        /// <summary>
        /// Lazily yields one column per x, each from low to high y. (0,0)-(2,1) gives six
        /// positions, and a Min above Max on either axis gives none.
        /// </summary>
        public static IEnumerable<IntVector2> GetPositions(IntVector2 min, IntVector2 max)
        {
            for (int x = min.x; x <= max.x; ++x)
            for (int y = min.y; y <= max.y; ++y)
                yield return new IntVector2(x, y);
        }
    }
}
