/*
 * Evaluates cubic Bezier curves in Bernstein form. The float overload weights four scalars, and
 * the Vector2 and Vector3 overloads apply it to each component separately.
 */
using UnityEngine;

namespace Terminus.Story.TravelMap
{
    public static class BezierMath
    {
        /// <summary>
        ///     Evaluates a cubic Bezier curve at [t].
        /// </summary>
        public static float Cubic(float t, float p0, float p1, float p2, float p3)
        {
            // B(t) = (1-t)^3 * P0 + 3(1-t)^2 * t * P1 + 3(1-t)t^2 * P2 + t^3 * P3

            var mt = 1 - t;


            float mt2 = mt * mt,
                mt3 = mt * mt * mt,
                t2 = t * t,
                t3 = t * t * t;

            // At t = 0 this returns p0 and at t = 1 it returns p3; p1 and p2 shape the curve in
            // between.
            return p0 * 1 * mt3 + p1 * 3 * mt2 * t + p2 * 3 * mt * t2 + p3 * 1 * t3;
        }

        public static Vector2 Cubic(float t, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            var x = Cubic(t, p1.x, p2.x, p3.x, p4.x);
            var y = Cubic(t, p1.y, p2.y, p3.y, p4.y);

            return new Vector2(x, y);
        }

        public static Vector3 Cubic(float t, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            var x = Cubic(t, p1.x, p2.x, p3.x, p4.x);
            var y = Cubic(t, p1.y, p2.y, p3.y, p4.y);
            var z = Cubic(t, p1.z, p2.z, p3.z, p4.z);

            return new Vector3(x, y, z);
        }
    }
}
