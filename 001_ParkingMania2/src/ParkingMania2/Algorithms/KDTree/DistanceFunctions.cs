/*
 * Declares how distance is measured between two 2D points and from a 2D point to a Unity bounds
 * box.
 */
using UnityEngine;

namespace ParkingMania2.Algorithms.KDTree
{
    public interface DistanceFunctions
    {
        float Distance(Vector2 p1, Vector2 p2);
        float DistanceToRectangle(Vector2 point, Bounds bounds);
    }
}
