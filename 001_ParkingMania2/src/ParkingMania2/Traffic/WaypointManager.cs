/*
 * Keeps one static owner per waypoint, shared by all vehicles, and each claim lapses 0.5 seconds
 * after it was last set. Every query first runs checkWaypoint, which adds a free entry for an
 * unknown waypoint and clears an expired one. Times come from DateTime.Now, so expiry doesn't
 * follow game time or pauses.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Vehicles;
using ParkingMania2.Waypoints;

namespace ParkingMania2.Traffic
{
    public class WaypointManager
    {
        private struct TakeInfo
        {
            public TakeInfo(DateTime time, Vehicle vehicle)
            {
                TakedTime = time;
                Vehicle = vehicle;
            }

            public DateTime TakedTime;
            public Vehicle Vehicle;
        }

        private const float controlSeconds = 0.5f;
        private const float minimalControlDistance = 100;
        private static Dictionary<Waypoint, TakeInfo> _waypointOwners = new Dictionary<Waypoint, TakeInfo>();

        /// <summary>
        /// Example: A takes a waypoint at 0 s; at 0.3 s B is refused, and at 0.6 s the claim has
        /// lapsed, so B can take it.
        /// </summary>
        static void checkWaypoint(Waypoint waypoint)
        {
            if (!_waypointOwners.ContainsKey(waypoint))
            {
                SetOwner(waypoint, null);
            }

            TakeInfo info = _waypointOwners[waypoint];

            if (info.TakedTime.AddSeconds(controlSeconds) < DateTime.Now)
            {
                SetOwner(waypoint, null);
            }
        }

        public static Vehicle GetOwner(Waypoint waypoint)
        {
            checkWaypoint(waypoint);
            return _waypointOwners[waypoint].Vehicle;
        }

        public static void SetOwner(Waypoint waypoint, Vehicle vehicle)
        {
            _waypointOwners[waypoint] = new TakeInfo(DateTime.Now, vehicle);
        }

        public static bool WaypointIsFree(Waypoint waypoint, Vehicle vehicle)
        {
            Vehicle owner = GetOwner(waypoint);
            return owner == null || owner == vehicle;
        }

        /// <summary>
        /// The vehicle must be within 100 units. Taking a waypoint it already owns succeeds and
        /// restarts the 0.5 s.
        /// </summary>
        public static bool TryTakeWaypoint(Waypoint waypoint, Vehicle vehicle)
        {
            bool isNear = (vehicle.transform.position - waypoint.transform.position).magnitude <= minimalControlDistance;
            if (isNear && WaypointIsFree(waypoint, vehicle))
            {
                SetOwner(waypoint, vehicle);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the entry only when it is free or owned by this vehicle.
        /// </summary>
        public static void ReleaseWaypoint(Waypoint waypoint, Vehicle vehicle)
        {
            if (WaypointIsFree(waypoint, vehicle))
            {
                SetOwner(waypoint, null);
            }
        }
    }
}
