using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.Waypoints
{
    /// <summary>
    /// Point of a route that is not a scene waypoint, such as a route's start or end. It has no
    /// links and no graph number.
    /// </summary>
    public class WaypointWrapper : IWaypoint
    {
        private readonly List<WaypointLink> _links = new List<WaypointLink>();

        public WaypointWrapper()
        {
            Num = -1;
        }

        public int Num { get; set; }

        public LayoutType LayoutType { get; set; }

        public Vector3 Position { get; set; }

        public List<WaypointLink> Links
        {
            get { return _links; }
        }

        public WaypointLink GetLink(IWaypoint destination)
        {
            return null;
        }

        public WaypointLink GetDirectedLink(IWaypoint destination)
        {
            return null;
        }

        public WaypointLink GetDirectedLink(IWaypoint destination, bool fromDestination)
        {
            return null;
        }

        public IWaypoint GetConnectedWaypoint(int num)
        {
            return null;
        }
    }
}
