/*
 * Turns a chain of cubic Bezier segments into a list of points in this object's local space and
 * wraps it in a Curve that maps distance along the path to world positions. The Curve is rebuilt
 * on inspector changes or from the context menu. GetCurve builds it on first use if it does not
 * exist yet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Terminus.Story.TravelMap
{
    public sealed class BezierCurvesSamplerBehaviour : MonoBehaviour
    {
        public CubicBezier[] Curves;

        public bool Flip;


        private Curve _curve;


        /// <summary>
        /// With a non-empty Curves, the list ends up holding SamplesPerCurve * Curves.Length + 1
        /// points.
        /// </summary>
        public int SamplesPerCurve = 32;

        [ContextMenu("Sample")]
        public void SampleCurves()
        {
            var samples = SamplePositions();
            _curve = new Curve(samples, transform);
        }

        private List<Vector3> SamplePositions()
        {
            // Every curve is sampled at t = 0 up to but excluding 1, so chained curves that share
            // endpoints are not doubled; the last curve's end point is added after the loop.
            var samples = new List<Vector3>(SamplesPerCurve * Curves.Length);

            float samples_per_curve = SamplesPerCurve;

            foreach (var curve in Curves)
            {
                for (var i = 0; i < SamplesPerCurve; i++)
                {
                    // Float division, so 32 samples give t = 0, 1/32, … 31/32.
                    var t = i / samples_per_curve;

                    var sample = curve.Evaluate(t);

                    samples.Add(sample);
                }
            }

            if (Curves.Length > 0) samples.Add(Curves[Curves.Length - 1].Evaluate(1));

            // Reversing makes distance 0 on the resulting Curve fall at the last curve's end.
            if (Flip) samples.Reverse();

            return samples;
        }


        public Curve GetCurve()
        {
            if (_curve == null) _curve = new Curve(SamplePositions(), transform);

            return _curve;
        }


        private void OnValidate()
        {
            SampleCurves();
        }
    }
}
