using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    /// <summary>
    /// Geometry helpers. The XZ methods work on the ground plane and ignore height.
    /// </summary>
    public static class Math3d
    {
        private const float Epsilon = 1e-6f;

        public static float XZDistance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dz = a.z - b.z;
            return Mathf.Sqrt(dx*dx + dz*dz);
        }

        /// <summary>
        /// a - b with the height difference dropped.
        /// </summary>
        public static Vector3 XZSubtract(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, 0f, a.z - b.z);
        }

        /// <summary>
        /// Point of segment [linePoint1, linePoint2] nearest to point.
        /// </summary>
        public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            Vector3 segment = linePoint2 - linePoint1;
            float sqrLength = segment.sqrMagnitude;
            if (sqrLength < Epsilon)
            {
                return linePoint1;
            }
            float t = Mathf.Clamp01(Vector3.Dot(point - linePoint1, segment)/sqrLength);
            return linePoint1 + segment*t;
        }

        /// <summary>
        /// Intersection of the line through linePoint along lineVec with the plane; false (and a
        /// zero point) when the line runs parallel to the plane.
        /// </summary>
        public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec,
            Vector3 planeNormal, Vector3 planePoint)
        {
            float denominator = Vector3.Dot(lineVec, planeNormal);
            if (Mathf.Abs(denominator) < Epsilon)
            {
                intersection = Vector3.zero;
                return false;
            }
            float length = Vector3.Dot(planePoint - linePoint, planeNormal)/denominator;
            intersection = linePoint + lineVec*length;
            return true;
        }

        /// <summary>
        /// True when segments [a1, a2] and [b1, b2] meet on the XZ plane, touching included.
        /// </summary>
        public static bool AreLineSegmentsCrossing(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2)
        {
            float d1 = CrossXZ(b1, b2, a1);
            float d2 = CrossXZ(b1, b2, a2);
            float d3 = CrossXZ(a1, a2, b1);
            float d4 = CrossXZ(a1, a2, b2);
            if (((d1 > Epsilon && d2 < -Epsilon) || (d1 < -Epsilon && d2 > Epsilon)) &&
                ((d3 > Epsilon && d4 < -Epsilon) || (d3 < -Epsilon && d4 > Epsilon)))
            {
                return true;
            }
            return (Mathf.Abs(d1) <= Epsilon && OnSegmentXZ(b1, b2, a1)) ||
                   (Mathf.Abs(d2) <= Epsilon && OnSegmentXZ(b1, b2, a2)) ||
                   (Mathf.Abs(d3) <= Epsilon && OnSegmentXZ(a1, a2, b1)) ||
                   (Mathf.Abs(d4) <= Epsilon && OnSegmentXZ(a1, a2, b2));
        }

        /// <summary>
        /// Convex hull on the XZ plane, counter-clockwise seen from above (+Y), without repeated
        /// or collinear points. Each point keeps its own height.
        /// </summary>
        public static Vector3[] ConvexHullXZ(Vector3[] points)
        {
            var sorted = points.OrderBy(p => p.x).ThenBy(p => p.z).ToArray();
            if (sorted.Length < 3)
            {
                return sorted;
            }
            var hull = new List<Vector3>(sorted.Length*2);
            // Monotone chain: the lower chain left to right, then the upper chain back.
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                for (int k = 0; k < sorted.Length; k++)
                {
                    var p = pass == 0 ? sorted[k] : sorted[sorted.Length - 1 - k];
                    while (hull.Count >= start + 2 && CrossXZ(hull[hull.Count - 2], hull[hull.Count - 1], p) <= Epsilon)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                // The last point of each chain starts the other one.
                hull.RemoveAt(hull.Count - 1);
            }
            return hull.ToArray();
        }

        /// <summary>
        /// True when point lies inside or on the border of the convex polygon, given in either
        /// winding order.
        /// </summary>
        public static bool IsInsideConvexHullXZ(Vector3 point, Vector3[] hull)
        {
            if (hull == null || hull.Length < 3)
            {
                return false;
            }
            bool hasPositive = false, hasNegative = false;
            for (int i = 0; i < hull.Length; i++)
            {
                float cross = CrossXZ(hull[i], hull[(i + 1)%hull.Length], point);
                hasPositive |= cross > Epsilon;
                hasNegative |= cross < -Epsilon;
                if (hasPositive && hasNegative)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Turn of o-a-b on the XZ plane: positive when counter-clockwise seen from above.
        /// </summary>
        private static float CrossXZ(Vector3 o, Vector3 a, Vector3 b)
        {
            return (a.x - o.x)*(b.z - o.z) - (a.z - o.z)*(b.x - o.x);
        }

        private static bool OnSegmentXZ(Vector3 a, Vector3 b, Vector3 p)
        {
            return p.x >= Mathf.Min(a.x, b.x) - Epsilon && p.x <= Mathf.Max(a.x, b.x) + Epsilon &&
                   p.z >= Mathf.Min(a.z, b.z) - Epsilon && p.z <= Mathf.Max(a.z, b.z) + Epsilon;
        }
    }
}
