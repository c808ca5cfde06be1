/*
 * Extension methods that copy Unity vectors and rects field by field into Vector3g and Rect2g, so
 * data can be kept without engine types.
 */
using ParkingMania2.Geometry.Primitives;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    /// <summary>
    /// Converts engine values into the engine-free primitives.
    /// </summary>
    public static class GeometryExtensions
    {
        public static Vector3g ToVector3g(this Vector3 vector)
        {
            return new Vector3g(vector.x, vector.y, vector.z);
        }

        public static Rect2g ToRect2g(this Rect rect)
        {
            return new Rect2g(rect.x, rect.y, rect.width, rect.height);
        }
    }
}
