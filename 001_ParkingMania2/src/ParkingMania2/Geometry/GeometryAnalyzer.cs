/*
 * Decides whether a mesh is a box in any orientation from its vertex positions alone. Vertices
 * that nearly coincide are merged, exactly eight corners must remain, and the 28 corner-to-corner
 * distances must contain the edge, face-diagonal and space-diagonal lengths of some edge triple.
 * On success the result holds corner vertices[0] and the three corners next to it; every failure
 * returns nonBox, whose Found is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Vector3 = UnityEngine.Vector3;

namespace ParkingMania2.Geometry
{
    public class GeometryAnalyzer
    {
        const float EPS = 0.02f;

        public GeometryAnalyzer() {
        }

        public static GeometryFindResult FindBox(Mesh mesh, float maxError)
        {
            if (mesh == null)
                return nonBox;

            Vector3[] vertices = GetUniqueVertices(mesh.vertices, maxError);
            int noVertices = vertices.Length;

            if (noVertices != 8)
                return nonBox;

            return FindBox(vertices, maxError);
        }

        private static GeometryFindResult FindBox(Vector3[] vertices, float maxError)
        {
            List<float> distances = GetDistances(vertices);

            // Every triple of distinct list positions is tried as the three edge lengths, which
            // gives C(28, 3) = 3276 candidates for eight corners; the search stops at the first
            // triple that passes IsBox.
            for (int i = 0; i < distances.Count; i++)
                for (int j = i + 1; j < distances.Count; j++)
                    for (int k = j + 1; k < distances.Count; k++)
                    {
                        var tab = new List<float>() { distances[i], distances[j], distances[k] };

                        if (IsBox(distances, tab, maxError))
                            return new GeometryFindResult()
                            {
                                Found = true,
                                Point = vertices[0],
                                Neighboring = NeighboringBoxPoints(0, vertices, tab, maxError)
                            };
                    }

            return nonBox;
        }

        private static bool IsBox(List<float> distances, List<float> sides, float maxError)
        {
            var good = true;

            // Masks 1 to 7 pick each nonempty subset of the three sides; the root of the summed
            // squares is an edge (one side), a face diagonal (two sides) or the space diagonal
            // (all three).
            int upperLimit = 1 << sides.Count;
            for (int k = 1; k < upperLimit && good != false; k++)
            {
                float dist = 0;
                for (int i = 0; i < sides.Count; i++)
                    if ((k & (1 << i)) != 0)
                        dist += sides[i] * sides[i];

                var diagonalDist = Mathf.Sqrt(dist);
                // A true box with edges a, b and c has each of these lengths at least four times:
                // four parallel edges per side, two diagonals on each of two opposite faces, and
                // four space diagonals. For a unit cube, the triple (1, 1, 1) finds 12 matches at
                // 1, 12 at √2 and 4 at √3.
                good &= WellDistanceCount(distances, diagonalDist, maxError) >= 4;
            }

            return good;
        }

        private static List<float> GetDistances(Vector3[] vertices)
        {
            var ret = new List<float>(vertices.Length * (vertices.Length + 1) / 2);
            for (int i = 0; i < vertices.Length; i++)
                for (int j = i + 1; j < vertices.Length; j++)
                {
                    ret.Add(Vector3.Distance(vertices[i], vertices[j]));
                }

            return ret;
        }

        private static int WellDistanceCount(List<float> distances, float lookingDistance, float maxError)
        {
            int count = 0;
            foreach (var d in distances)
            {
                if (Mathf.Abs(d - lookingDistance) < maxError)
                    count++;
            }

            return count;
        }
        /**
         * Look for a corrects squares returns
         */
        private static List<Vector3> NeighboringBoxPoints(int baseVertex, Vector3[] vertices, List<float> sides, float maxError)
        {
            // Sorting the caller's list in place puts the longest side first, so the returned
            // neighbours come in order from the longest edge to the shortest.
            sides.Sort();
            sides.Reverse();

            for (int i = 0; i < vertices.Length; i++)
            {
                if (i == baseVertex)
                    continue;

                if (Mathf.Abs(Vector3.Distance(vertices[i], vertices[0]) - sides[0]) > maxError)
                    continue;

                for (int j = 0; j < vertices.Length; j++)
                {
                    if (i == j || j == baseVertex)
                        continue;

                    if (Mathf.Abs(Vector3.Distance(vertices[j], vertices[0]) - sides[1]) > maxError)
                        continue;

                    // A pair of directions is rejected only when the dot product of their unit
                    // vectors exceeds EPS (0.02); perpendicular edges give about 0.
                    if (Vector3.Dot((vertices[i] - vertices[0]).normalized, (vertices[j] - vertices[0]).normalized) > EPS)
                        continue;

                    for (int k = 0; k < vertices.Length; k++)
                    {
                        if (i == k || k == j || k == baseVertex)
                            continue;
                        
                        if (Mathf.Abs(Vector3.Distance(vertices[k], vertices[0]) - sides[2]) > maxError)
                            continue;

                        if (Vector3.Dot((vertices[i] - vertices[0]).normalized, (vertices[k] - vertices[0]).normalized) > EPS)
                            continue;

                        if (Vector3.Dot((vertices[j] - vertices[0]).normalized, (vertices[k] - vertices[0]).normalized) > EPS)
                            continue;

                        return new List<Vector3>()
                        {
                            vertices[i],
                            vertices[j],
                            vertices[k],
                        };
                    }
                }
            }

            // An empty list comes back when no triple of corners fits the sorted sides.
            return new List<Vector3>();
        }

        private static GeometryFindResult nonBox = new GeometryFindResult() { Found = false };

        public static Vector3[] GetUniqueVertices(Vector3[] vertices, float maxError)
        {
            var ret = new List<Vector3>(8);
            for (int i = 0; i < vertices.Length; i++)
            {
                // isNew becomes true once the vertex lies within maxError of one already kept, and
                // only vertices far from every kept one are added, so the first vertex of each
                // cluster stands for it. Positions at x = 0, 0.01, 1, 1.01 and 2 with maxError
                // 0.02 leave 0, 1 and 2.
                var isNew = false;
                for (int j = 0; j < ret.Count && !isNew; j++)
                {
                    isNew |= IsSimilar(vertices[i], ret[j], maxError);
                }

                if (!isNew)
                    ret.Add(vertices[i]);
            }

            return ret.ToArray();
        }

        private static bool IsSimilar(Vector3 first, Vector3 second, float maxError)
        {
            // The test is strictly below maxError, so points exactly maxError apart stay separate.
            return Vector3.Distance(first, second) < maxError;
        }
    }
}
