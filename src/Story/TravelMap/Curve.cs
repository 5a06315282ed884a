/*
 * A list of local-space points, measured once by arc length, that returns world positions either
 * by distance along it or as the nearest stored point. Points are converted through the given
 * transform at each query, so moving the transform moves the results without rebuilding. Length is
 * computed only in the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Terminus.Story.TravelMap
{
    public sealed class Curve
    {
        private readonly IList<Vector3> _positions;
        private readonly Transform _transform;

        public Curve(IList<Vector3> positions, Transform transform)
        {
            _positions = positions;
            _transform = transform;

            Length = 0;

            // Sum of segment lengths; fewer than two points gives 0.
            for (var i = 1; i < _positions.Count; i++)
            {
                var from = _positions[i - 1];
                var to = _positions[i];

                Length += (to - from).magnitude;
            }
        }


        public float Length { get; private set; }

        public IList<Vector3> Positions => _positions;

        public Vector3 Start => Evaluate(0.0f);

        public Vector3 End => Evaluate(Length);

        public Vector3 Evaluate(float distance)
        {
            distance = Mathf.Clamp(distance, 0.0f, Length);

            var distNow = 0.0f;

            for (var i = 1; i < _positions.Count; i++)
            {
                var from = _positions[i - 1];
                var to = _positions[i];

                var distLast = distNow;

                distNow += (to - from).magnitude;

                // Stops at the first segment whose end reaches the distance. For example, with
                // segments of 2 and 3 and a distance of 3.5, it picks the second segment at 1.5 of
                // 3, which is halfway.
                if (distance <= distNow)
                {
                    var total = distNow - distLast;
                    var left = distance - distLast;

                    var p = Vector3.Lerp(from, to, left / total);

                    return _transform.TransformPoint(p);
                }
            }

            // Reached when there is no segment at all, that is, fewer than two positions.
            throw new Exception();
        }

        /// <summary>
        /// Compares in local space and returns the nearest stored point, not a projection onto a
        /// segment; ties keep the earlier point. An empty list leaves idx at -1, and the lookup
        /// throws.
        /// </summary>
        public Vector3 EvaluateClosest(Vector3 position)
        {
            var idx = -1;
            var closestDist = float.MaxValue;
            position = _transform.InverseTransformPoint(position);
            for (var i = 0; i < _positions.Count; i++)
            {
                var p = _positions[i];

                var dist = Vector3.Distance(position, p);

                if (dist < closestDist)
                {
                    idx = i;
                    closestDist = dist;
                }
            }

            return _transform.TransformPoint(_positions[idx]);
        }
    }
}
