/*
 * Builds a flat mesh from a 2D outline in local coordinates, uses it to tell whether the player's
 * vehicle is inside or near the area, and publishes points along the outline as navigation
 * targets. Awake triangulates Points by ear clipping into the mesh and the Triangles array, then
 * samples the perimeter into world-space _navPoints. Unity runs Awake before the first OnEnable,
 * so the points exist by the time OnEnable appends them to the city's target list; OnDisable
 * removes them by finding them as one contiguous run. Update sets the navigator state every frame
 * from IsPointInside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Navigation;
using UnityEngine;

namespace ParkingMania2
{
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    // Класс для обеспечения навигации.
    // Условленно, что каждые 0.5 метра по периметру полигона появится путевая точка.
    public class Polygon : MonoBehaviour
    {
        /// <summary>
        /// Step in local units between sampled points along each edge.
        /// </summary>
        private const float MaxNavigationPointDistance = 0.5f;
        /// <summary>
        /// Used both to widen LocalBounds and as the edge-distance tolerance in IsPointInside.
        /// </summary>
        private const float MaxDistanceToPolygon = 7.5f;
        /// <summary>
        /// Outline vertices in local XY, in order; the last vertex joins the first.
        /// </summary>
        public Vector2[] Points;

        /// <summary>
        /// Set by UpdatePolygon to the corner positions of each triangle, three entries per
        /// triangle.
        /// </summary>
        public Vector2[] Triangles;

        /// <summary>
        /// Mesh bounds widened for a quick reject in IsPointInside; only valid after UpdatePolygon.
        /// </summary>
        public Bounds LocalBounds;

        private class Triangulator
        {
            private List<Vector2> m_points = new List<Vector2>();

            public Triangulator(Vector2[] points)
            {
                m_points = new List<Vector2>(points);
            }

            /// <summary>
            /// Returns indices into the point list, three per triangle; fewer than 3 points give an
            /// empty array.
            /// </summary>
            public int[] Triangulate()
            {
                List<int> indices = new List<int>();

                int n = m_points.Count;
                if (n < 3)
                    return indices.ToArray();

                int[] V = new int[n];
                // V lists the vertices in counterclockwise order: positive signed area keeps the
                // given order, otherwise it is reversed.
                if (Area() > 0)
                {
                    for (int v = 0; v < n; v++)
                        V[v] = v;
                }
                else
                {
                    for (int v = 0; v < n; v++)
                        V[v] = (n - 1) - v;
                }

                int nv = n;
                // Guards against an endless loop: if 2×nv candidate corners pass without clipping
                // an ear, as with a degenerate outline, the triangles found so far are returned.
                int count = 2 * nv;
                int m = 0;
                for (int v = nv - 1; nv > 2;)
                {
                    if ((count--) <= 0)
                        return indices.ToArray();

                    // u, v and w are three consecutive remaining corners, wrapping to 0 past the
                    // end.
                    int u = v;
                    if (nv <= u)
                        u = 0;

                    v = u + 1;
                    if (nv <= v)
                        v = 0;

                    int w = v + 1;
                    if (nv <= w)
                        w = 0;

                    if (Snip(u, v, w, nv, V))
                    {
                        int a, b, c;
                        a = V[u];
                        b = V[v];
                        c = V[w];
                        indices.Add(a);
                        indices.Add(b);
                        indices.Add(c);
                        ++m;
                        // Removes the clipped corner v by shifting the rest of V down, then resets
                        // the attempt budget.
                        for (int s = v, t = v + 1; t < nv; s++, t++)
                        {
                            V[s] = V[t];
                        }
                        nv--;
                        count = 2 * nv;
                    }
                }

                // Reversing the whole list flips each triangle's winding, for example [0,1,2]
                // becomes [2,1,0]; IsPointInside passes corners in reverse order to undo this.
                indices.Reverse();
                return indices.ToArray();
            }

            /// <summary>
            /// Shoelace formula: the result is positive for a counterclockwise outline.
            /// </summary>
            private float Area()
            {
                int n = m_points.Count;
                float A = 0.0f;
                for (int p = n - 1, q = 0; q < n; p = q++)
                {
                    Vector2 pval = m_points[p];
                    Vector2 qval = m_points[q];
                    A += pval.x * qval.y - qval.x * pval.y;
                }
                return (A * 0.5f);
            }

            /// <summary>
            /// Rejects a corner whose cross product is below Mathf.Epsilon (reflex or collinear),
            /// and any candidate ear that contains another remaining vertex.
            /// </summary>
            private bool Snip(int u, int v, int w, int n, int[] V)
            {
                int p;
                Vector2 A = m_points[V[u]];
                Vector2 B = m_points[V[v]];
                Vector2 C = m_points[V[w]];
                if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
                    return false;
                for (p = 0; p < n; p++)
                {
                    if ((p == u) || (p == v) || (p == w))
                        continue;
                    Vector2 P = m_points[V[p]];
                    if (InsideTriangle(A, B, C, P))
                        return false;
                }
                return true;
            }

            /// <summary>
            /// P counts as inside, including on an edge, when all three cross products are
            /// non-negative, which requires A, B and C in counterclockwise order.
            /// </summary>
            public static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
            {
                float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
                float cCROSSap, bCROSScp, aCROSSbp;

                ax = C.x - B.x; ay = C.y - B.y;
                bx = A.x - C.x; by = A.y - C.y;
                cx = B.x - A.x; cy = B.y - A.y;
                apx = P.x - A.x; apy = P.y - A.y;
                bpx = P.x - B.x; bpy = P.y - B.y;
                cpx = P.x - C.x; cpy = P.y - C.y;

                aCROSSbp = ax * bpy - ay * bpx;
                cCROSSap = cx * apy - cy * apx;
                bCROSScp = bx * cpy - by * cpx;

                return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
            }
        }


        /// <summary>
        /// World positions computed once in Awake; moving the object later does not update them.
        /// </summary>
        private List<Vector3g> _navPoints;

        private void OnEnable()
        {
            // The target list is copied, extended and assigned back rather than changed in place.
            var newPoints = PlayerManager.Instance.Player.City.PossibleNavigationTargets.ToList();
            newPoints.AddRange(_navPoints);
            PlayerManager.Instance.Player.City.PossibleNavigationTargets = newPoints;
        }

        private void OnDisable()
        {
            RemoveNavPoints();
        }

        private void Awake()
        {
            UpdatePolygon();
            GenerateNavPoints();
        }

        const float Shift = 0;

        /// <summary>
        /// Sets NavigatorState to Close when the player's vehicle is inside the polygon or near it,
        /// and to Far otherwise; with no vehicle the state is left unchanged.
        /// </summary>
        private void Update()
        {
            var vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
            if (vehicle != null)
            {
                var point = vehicle.transform.position;

                NavigationSystem.NavigatorState = (IsPointInside(point) ? NavigatorState.Close : NavigatorState.Far);
            }
        }

        /// <summary>
        /// Finds the first index where the whole _navPoints sequence appears in order and removes
        /// that run. If no exact run is found, nothing is removed; an empty _navPoints matches at
        /// index 0 and removes nothing.
        /// </summary>
        private void RemoveNavPoints()
        {
            var navigationTargets = PlayerManager.Instance.Player.City.PossibleNavigationTargets.ToList();
            var navigationCount = _navPoints.Count;
            for (int i = 0, n = navigationTargets.Count - navigationCount; i <= n; ++i)
            {
                int j = 0;
                for (; j < navigationCount; ++j)
                {
                    if (navigationTargets[i + j] != _navPoints[j])
                        break;
                }
                if (j < navigationCount)
                    continue;

                navigationTargets.RemoveRange(i, navigationCount);
                PlayerManager.Instance.Player.City.PossibleNavigationTargets = navigationTargets;
                return;
            }
        }

        /// <summary>
        /// For each edge, adds the corner p1 and then samples every 0.5 units from distance 0 up
        /// to, but not including, the edge length; for example, an edge of length 1.2 samples at 0,
        /// 0.5 and 1.0. A zero-length edge adds only its corner, because the loop does not run.
        /// </summary>
        private void GenerateNavPoints()
        {
            _navPoints = new List<Vector3g>(Points.Length);
            for (int i = 0, n = Points.Length; i < n; ++i)
            {
                var p1 = Points[i];
                var p2 = (i + 1) != Points.Length ? Points[i + 1] : Points[0];
                AddNavPoint(p1);

                var norm = p2 - p1;
                // Perpendicular offset from the edge, scaled by Shift.
                Vector2 shiftV = new Vector2(-norm.y, norm.x).normalized * Shift;
                var dist = norm.magnitude;
                norm /= dist;

                for (float curDist = 0; curDist < dist; curDist += MaxNavigationPointDistance)
                {
                    AddNavPoint(p1 + shiftV + norm * curDist);
                }
            }
        }

        private void AddNavPoint(Vector2 point)
        {
            // Converts the local XY point, with z at 0, to world space.
            var tempPoint = transform.TransformPoint(point);
            _navPoints.Add(new Vector3g(tempPoint.x, tempPoint.y, tempPoint.z));
        }
        


        public void ClearMesh()
        {
            GetComponent<MeshFilter>().mesh = null;
        }

        /// <summary>
        /// Must be called again after Points change, since it rebuilds the mesh, LocalBounds and
        /// Triangles together.
        /// </summary>
        public void UpdatePolygon()
        {
            var triangulator = new Triangulator(Points);
            int[] indices = triangulator.Triangulate();

            Vector3[] vertices = new Vector3[Points.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new Vector3(Points[i].x, Points[i].y, 0);
            }

            var mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = indices;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            GetComponent<MeshFilter>().mesh = mesh;

            LocalBounds = mesh.bounds;
            var size = LocalBounds.size;
            size.z = 1;
            // The mesh has no depth, so z size is set to 1 so that flattened points pass the
            // containment test; x and y each grow by 7.5 in total, which is 3.75 on each side.
            LocalBounds.size = size + new Vector3(1, 1, 0) * MaxDistanceToPolygon;

            Triangles = new Vector2[indices.Length];
            for (int i = 0; i < Triangles.Length; i++)
            {
                // Stores positions rather than indices, so IsPointInside can test triangles
                // without Points lookups.
                Triangles[i] = Points[indices[i]];
            }
        }

        /// <summary>
        /// Works in local space with z cleared, so only the XY footprint matters. A point outside
        /// the widened bounds is rejected at once. Otherwise the point is inside if it lies in any
        /// triangle, or if it lies within MaxDistanceToPolygon of an edge.
        /// </summary>
        public bool IsPointInside(Vector3 point)
        {
            point = transform.InverseTransformPoint(point);
            point.z = 0;
            if (!LocalBounds.Contains(point))
                return false;

            for (int i = 0; i < Triangles.Length; i += 3)
            {
                if (Triangulator.InsideTriangle(Triangles[i + 2], Triangles[i + 1], Triangles[i], point))
                    return true;
            }

            for (int i = 0; i < Points.Length; ++i)
            {
                var nextPoint = Points[(i + 1) % Points.Length];
                var p = (Vector3) Points[i];

                // Measures the distance from the point to the result of
                // Math3d.ProjectPointOnLineSegment for the edge from Points[i] to the next point,
                // wrapping to the first.
                var pointInLine = Math3d.ProjectPointOnLineSegment(p, nextPoint, point);
                var distance = (Vector3.Distance(point, pointInLine));
                if (distance < MaxDistanceToPolygon)
                    return true;
            }

            return false;
        }
    }
}
