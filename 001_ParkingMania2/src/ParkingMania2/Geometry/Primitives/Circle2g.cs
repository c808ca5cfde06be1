/*
 * A circle in the XZ plane, with centre (X, Z) and radius R, is tested against Vector3g positions
 * while Y is ignored. Contains compares squared distances, so no square root is taken and points
 * on the rim count as inside.
 */
using System;

namespace ParkingMania2.Geometry.Primitives
{
    public struct Circle2g
    {
        public float X, Z, R;

        public Circle2g(float x, float z, float r)
        {
            R = r;
            X = x;
            Z = z;
        }

        public float DistanceSquared(Vector3g position)
        {
            return (X - position.X)*(X - position.X) + (Z - position.Z)*(Z - position.Z);
        }

        public float Distance(Vector3g position)
        {
            return (float) (Math.Sqrt((X - position.X)*(X - position.X) + (Z - position.Z)*(Z - position.Z)));
        }

        public bool Contains(Vector3g position)
        {
            return DistanceSquared(position) <= R * R;
        }
    }
}
