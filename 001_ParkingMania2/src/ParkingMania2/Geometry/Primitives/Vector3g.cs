/*
 * Serializable value type holding three floats. It offers exact component-wise equality with a
 * matching hash, plus squared, full and ground-plane distances. ToVector3 converts it back to the
 * engine vector.
 */
using System;
using UnityEngine;

namespace ParkingMania2.Geometry.Primitives
{
    /// <summary>
    /// Engine-free point kept in the player's data. ToVector3 gives the engine's vector.
    /// </summary>
    [Serializable]
    public struct Vector3g : IEquatable<Vector3g>
    {
        public float X, Y, Z;

        public Vector3g(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }

        /// <summary>
        /// The squared form skips the square root, so distances can be compared against a squared
        /// threshold more cheaply; (0,0,0) to (3,0,4) gives 25.
        /// </summary>
        public static float DistanceSquared(Vector3g a, Vector3g b)
        {
            return (a.X - b.X)*(a.X - b.X) + (a.Y - b.Y)*(a.Y - b.Y) + (a.Z - b.Z)*(a.Z - b.Z);
        }

        public static float Distance(Vector3g a, Vector3g b)
        {
            // Math.Sqrt works in double and the result is narrowed to float; (0,0,0) to (3,0,4)
            // gives 5.
            return (float) Math.Sqrt(DistanceSquared(a, b));
        }

        /// <summary>
        /// Squared distance on the ground plane; Y is ignored.
        /// </summary>
        public static float PlaneDistanceSquared(Vector3g a, Vector3g b)
        {
            return (a.X - b.X)*(a.X - b.X) + (a.Z - b.Z)*(a.Z - b.Z);
        }

        public bool Equals(Vector3g other)
        {
            // Floats are compared exactly with no tolerance, so vectors differing only by rounding
            // are unequal, and a NaN component makes a vector unequal to itself.
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3g && Equals((Vector3g) obj);
        }

        public override int GetHashCode()
        {
            // The shifts on Y and Z make vectors with swapped components usually hash differently.
            return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
        }

        public static bool operator ==(Vector3g a, Vector3g b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Vector3g a, Vector3g b)
        {
            return !a.Equals(b);
        }
    }
}
