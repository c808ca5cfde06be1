/*
 * One navigation search result: the waypoint pair, a middle point, and the distance, angle and
 * distance to target.
 */
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Navigation
{
    public struct FindResult
    {
        public IWaypoint from;
        public IWaypoint to;
        public Vector3 middle;
        public float distance;
        public float angle;
        public float distanceToTarget;
    }
}
