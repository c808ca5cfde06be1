/*
 * Waypoint graph node with a number, a layout type, a position and links. Its lookups return a
 * link to a destination, optionally directed, or a connected waypoint found by number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.Waypoints
{
    public interface IWaypoint
    {
        int Num { get; set; }

        LayoutType LayoutType { get; set; }

        Vector3 Position { get; set; }

        List<WaypointLink> Links { get; }

        WaypointLink GetLink(IWaypoint destination);

        WaypointLink GetDirectedLink(IWaypoint destination);

        WaypointLink GetDirectedLink(IWaypoint destination, bool fromDestination);

        IWaypoint GetConnectedWaypoint(int num);
    }
}
