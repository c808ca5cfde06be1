using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ParkingMania2.Waypoints
{
    /// <summary>
    /// Holds one waypoint network (navigation or traffic): the waypoints are its children, the
    /// links are listed here. The first GetWaypoints hands every link to the waypoints it can be
    /// driven from.
    /// </summary>
    public class WaypointsRoot : MonoBehaviour
    {
        [SerializeField]
        private List<WaypointLink> _links = new List<WaypointLink>();

        private Waypoint[] _waypoints;

        public List<WaypointLink> Links
        {
            get { return _links; }
        }

        /// <summary>
        /// Ordered by Num, so a waypoint's Num is its index when the numbers run from 0.
        /// </summary>
        public Waypoint[] GetWaypoints()
        {
            if (_waypoints == null)
            {
                _waypoints = GetComponentsInChildren<Waypoint>(true).OrderBy(w => w.Num).ToArray();
                foreach (var waypoint in _waypoints)
                {
                    waypoint.Links.Clear();
                }
                foreach (var link in _links)
                {
                    link.First.Links.Add(link);
                    if (link.TwoWayLink)
                    {
                        link.Second.Links.Add(link);
                    }
                }
            }
            return _waypoints;
        }
    }
}
