/*
 * Computes two measures of a mesh: the volume it encloses, and a rotated bounding box of small
 * volume. For the box, each pair of distinct vertices sets a direction that is turned onto the z
 * axis. A ternary search then finds the turn about z that gives the smallest x-y area. The box of
 * the points, rotated by both turns, is kept if its volume is the smallest so far.
 */
using ParkingMania2.Geometry;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    public struct MeshResult : System.IComparable<MeshResult>
    {
        public Quaternion Rotation;
        public Bounds Box;

        /// <summary>
        /// Volume of the axis-aligned box in the rotated frame; it is the only key CompareTo uses.
        /// </summary>
        public float BoxVolume => Box.size.x * Box.size.y * Box.size.z;

        public int CompareTo(MeshResult other)
        {
            return BoxVolume.CompareTo(other.BoxVolume);
        }
    }

    public class MeshAnalyzer
    {
        private const int TernarySearchSteps = 40;

        private static float TriangleVolume(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Scalar triple product p1·(p2×p3), which is six times the signed volume of the
            // tetrahedron formed by the triangle and the origin.
            return p1.x * (p2.y * p3.z - p2.z * p3.y) - p1.y * (p2.x * p3.z - p2.z * p3.x) + p1.z * (p2.x * p3.y - p2.y * p3.x);
        }

        public static float MeshVolume(Mesh mesh)
        {
            float meshVolume = 0;
            if (mesh == null) return meshVolume;
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
            for (int i = 0; i < triangles.Length; i += 3)
            {
                Vector3 p1 = vertices[triangles[i + 0]];
                Vector3 p2 = vertices[triangles[i + 1]];
                Vector3 p3 = vertices[triangles[i + 2]];
                meshVolume += TriangleVolume(p1, p2, p3);
            }
            // The signed terms cancel outside a closed, consistently wound mesh. For example,
            // triangle (1,0,0),(0,1,0),(0,0,1) gives 1, so the volume is 1/6.
            return Mathf.Abs(meshVolume) / 6.0f;
        }

        public static MeshResult BoundingBox(Mesh mesh)
        {
            // Fallback box 10000 units per side, returned unchanged for a null mesh or one with
            // more than 100 vertices.
            var result = new MeshResult {Box = new Bounds(Vector3.zero, 10000 * Vector3.one)};

            // The vertex cap bounds the pair loop, which runs one ternary search for each of the
            // n(n-1)/2 pairs.
            if (mesh == null || mesh.vertices == null || mesh.vertexCount > 100) return result;

            Vector3[] vertices = GeometryAnalyzer.GetUniqueVertices(mesh.vertices, 0.001f);

            var copyVertices = new Vector3[vertices.Length];

            for (int i = 0; i < vertices.Length; i++)
            {
                for (int j = i + 1; j < vertices.Length; j++)
                {
                    Quaternion quaternion = Quaternion.LookRotation(vertices[j] - vertices[i]);

                    // The inverse of LookRotation maps the pair's direction onto the forward (z)
                    // axis.
                    RotatePoints(vertices, copyVertices, Quaternion.Inverse(quaternion));

                    float angleDeg = GetZAngleDeg(copyVertices);
                    var newQuaternion = Quaternion.Euler(Vector3.forward * angleDeg);

                    // Applied right to left: first the pair alignment, then the search's turn
                    // about z.
                    var finalQuaternion = newQuaternion * Quaternion.Inverse(quaternion);
                    RotatePoints(vertices, copyVertices, finalQuaternion);
                    var curResult = new MeshResult {Rotation = finalQuaternion, Box = BoundingBox(copyVertices)};

                    if (curResult.CompareTo(result) < 0)
                        result = curResult;
                }
            }

            return result;
        }

        private static float GetZAngleDeg(Vector3[] vertices)
        {
            var copyVertices = new Vector3[vertices.Length];

            float leftAngle = 0;
            // A quarter turn covers every case, because turning a box 90° about z gives the same
            // box.
            float rightAngle = 0.5f * Mathf.PI;

            for (int i = 0; i < TernarySearchSteps; i++)
            {
                float tmp = (rightAngle - leftAngle) / 3;
                float leftThird = leftAngle + tmp;
                float rightThird = rightAngle - tmp;

                float square1 = Get2DSquare(vertices, copyVertices, leftThird);
                float square2 = Get2DSquare(vertices, copyVertices, rightThird);

                // Drops the third whose area is larger, which assumes the area has a single
                // minimum in the range.
                if (square1 > square2)
                {
                    leftAngle = leftThird;
                }
                else
                {
                    rightAngle = rightThird;
                }
            }

            // Converts the midpoint of the final interval from radians to degrees. After 40 steps
            // the interval is (2/3)^40 of its start.
            return 57.29578f * (rightAngle + leftAngle) / 2;
        }

        private static float Get2DSquare(Vector3[] vertices, Vector3[] copyVertices, float angle)
        {
            // copyVertices is a scratch buffer, overwritten on every call.
            RotatePoints(vertices, copyVertices, angle);
            var bounds = BoundingBox(copyVertices);
            return bounds.size.x * bounds.size.y;
        }

        private static Bounds BoundingBox(Vector3[] vertices)
        {
            // Starts as a zero-size box at the first point, so the array must not be empty.
            var result = new Bounds(vertices[0], Vector3.zero);

            foreach (var v in vertices)
            {
                result.Encapsulate(v);
            }

            return result;
        }

        private static void RotatePoints(Vector3[] source, Vector3[] result, Quaternion rotation)
        {
            for (int i = 0; i < source.Length; i++)
            {
                result[i] = rotation * source[i];
            }
        }

        /// <summary>
        /// Rotates in the x-y plane, that is, about z, and leaves z unchanged.
        /// </summary>
        private static void RotatePoints(Vector3[] source, Vector3[] result, float yAngleRad)
        {
            float cos = Mathf.Cos(yAngleRad);
            float sin = Mathf.Sin(yAngleRad);
            for (int i = 0; i < source.Length; i++)
            {
                result[i].x = cos * source[i].x - sin * source[i].y;
                result[i].y = sin * source[i].x + cos * source[i].y;
                result[i].z = source[i].z;
            }
        }
    }
}
