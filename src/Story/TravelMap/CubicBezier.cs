/*
 * Serializable set of four control points; Evaluate returns P1 at t = 0 and P4 at t = 1.
 */
using UnityEngine;

namespace Terminus.Story.TravelMap
{
    [System.Serializable]
    public struct CubicBezier
    {
        public Vector3 P1;
        public Vector3 P2;
        public Vector3 P3;
        public Vector3 P4;


        public Vector3 Evaluate(float t)
        {
            return BezierMath.Cubic(t, P1, P2, P3, P4);
        }
    }
}
