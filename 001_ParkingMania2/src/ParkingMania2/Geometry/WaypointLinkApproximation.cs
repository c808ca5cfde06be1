using System.Collections.Generic;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    /// <summary>
    /// Polyline along a link: Points on the curve and, for each, the length run from the start.
    /// A link that is nearly straight is kept as its two ends.
    /// </summary>
    public class WaypointLinkApproximation
    {
        private readonly WaypointLink _link;
        private readonly float _step;
        private readonly float _isLinePrecisionFactor;

        public WaypointLinkApproximation(WaypointLink link, float step, float isLinePrecisionFactor)
        {
            _link = link;
            _step = step;
            _isLinePrecisionFactor = isLinePrecisionFactor;
            Points = new List<Vector3>();
            Lengths = new List<float>();
        }

        public List<Vector3> Points { get; private set; }

        public List<float> Lengths { get; private set; }

        /// <summary>
        /// Straight when both handles lie within the precision factor times the chord length of
        /// the chord; otherwise sampled about every step units of the link's length.
        /// </summary>
        public void Calculate()
        {
            Points.Clear();
            Lengths.Clear();
            Vector3 start = _link.First.Position;
            Vector3 end = _link.Second.Position;
            float chord = Vector3.Distance(start, end);
            float tolerance = chord*_isLinePrecisionFactor;
            bool isLine = Vector3.Distance(_link.FirstOutPoint, Math3d.ProjectPointOnLineSegment(start, end, _link.FirstOutPoint)) <= tolerance &&
                          Vector3.Distance(_link.SecondInPoint, Math3d.ProjectPointOnLineSegment(start, end, _link.SecondInPoint)) <= tolerance;
            int segments = isLine ? 1 : Mathf.Max(1, Mathf.CeilToInt(_link.DirectLinkLength/_step));
            float length = 0f;
            for (int i = 0; i <= segments; i++)
            {
                Vector3 point = isLine ? (i == 0 ? start : end) : _link.GetPointOnLink((float) i/segments);
                if (i > 0)
                {
                    length += Vector3.Distance(Points[i - 1], point);
                }
                Points.Add(point);
                Lengths.Add(length);
            }
        }

        /// <summary>
        /// Bytes held by the points and lengths.
        /// </summary>
        public int Size()
        {
            return Points.Count*12 + Lengths.Count*4;
        }
    }
}
