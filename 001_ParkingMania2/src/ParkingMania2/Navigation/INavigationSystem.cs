/*
 * Navigation contract: FindWay returns waypoint routes, either from the current state or between
 * two positions with a start heading, and some overloads also give back a previous-waypoint array.
 * GetWayWithLength returns a way of a given length from a start waypoint. Other members look up
 * zones and nearest waypoints, and edit or revert link weights.
 */
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Vehicles;
using ParkingMania2.Waypoints;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.Navigation
{
    public interface INavigationSystem
    {
        List<IWaypoint> FindWay();

        List<IWaypoint> FindWay(out IWaypoint[] previous);

        List<IWaypoint> FindWay(Vector3 start, Vector3 finish, Quaternion startDirection, out IWaypoint[] previousWP);

        List<Waypoint> GetWayWithLength(Waypoint start, int length);

        /// <summary>
        /// WaypointType is a flags enum, so passing TrafficAndNavigation (3) covers both Navigation
        /// (1) and Traffic (2).
        /// </summary>
        List<Waypoint> GetWayWithLength(Waypoint start, int length, WaypointType allowedType);

        string GetZoneName(Vector3 position);

        string GetZoneName(Vector3g position);

        Vector3 GetNearestWaypoint(Vector3 position);

        float GetPlayerDistance(IWaypoint waypoint);

        void UpdateCurrentZone(IVehicle vehicle);

        void UpdateCurrentZone(IVehicle vehicle, bool ignorePlayerPosition);

        bool IsEnabled { get; set; }

        void ChangeLinkDistance(int startNum, int endNum, float weight);

        bool CanRevertLastModification { get; }

        void ResetAllModifications();

        void RevertLastModification();
    }
}
