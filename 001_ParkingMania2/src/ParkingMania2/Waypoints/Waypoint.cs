using System;
using System.Collections.Generic;
using ParkingMania2.Vehicles;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ParkingMania2.Waypoints
{
    /// <summary>
    /// Graph node placed in the scene. Links holds the links that can be driven away from this
    /// waypoint: those starting here and two-way links ending here. WaypointsRoot fills it.
    /// </summary>
    public class Waypoint : MonoBehaviour, IWaypoint
    {
        /// <summary>
        /// A kind of traffic vehicle spawned here, with its relative chance.
        /// </summary>
        [Serializable]
        public class TrafficType
        {
            public VehicleTypeEnum VehicleType = VehicleTypeEnum.All;
            public float Chance = 1f;
        }

        [SerializeField]
        private int _num;
        [SerializeField]
        private LayoutType _layoutType = LayoutType.Road;
        [SerializeField]
        private string _zoneName = string.Empty;
        /// <summary>
        /// km/h, as traffic compares it with speeds converted by 3.6.
        /// </summary>
        [SerializeField]
        private float _speedLimit = 40f;
        [SerializeField]
        private float _trafficSpawnChance = 1f;
        [SerializeField]
        private TrafficType[] _trafficTypes = {new TrafficType()};

        private readonly List<WaypointLink> _links = new List<WaypointLink>();

        public int Num
        {
            get { return _num; }
            set { _num = value; }
        }

        public LayoutType LayoutType
        {
            get { return _layoutType; }
            set { _layoutType = value; }
        }

        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public List<WaypointLink> Links
        {
            get { return _links; }
        }

        public string ZoneName
        {
            get { return _zoneName; }
            set { _zoneName = value; }
        }

        public float SpeedLimit
        {
            get { return _speedLimit; }
            set { _speedLimit = value; }
        }

        public float TrafficSpawnChance
        {
            get { return _trafficSpawnChance; }
            set { _trafficSpawnChance = value; }
        }

        public TrafficType[] TrafficTypes
        {
            get { return _trafficTypes; }
            set { _trafficTypes = value; }
        }

        /// <summary>
        /// The link leading from here to destination, whichever way the link itself was drawn.
        /// </summary>
        public WaypointLink GetLink(IWaypoint destination)
        {
            for (int i = 0; i < _links.Count; i++)
            {
                if (ReferenceEquals(_links[i].GetNext(this), destination))
                {
                    return _links[i];
                }
            }
            return null;
        }

        public WaypointLink GetDirectedLink(IWaypoint destination)
        {
            return GetDirectedLink(destination, false);
        }

        /// <summary>
        /// The link drawn from this waypoint to destination (First is this), or from destination
        /// to this one when fromDestination is true.
        /// </summary>
        public WaypointLink GetDirectedLink(IWaypoint destination, bool fromDestination)
        {
            var from = fromDestination ? destination : this;
            var to = fromDestination ? (IWaypoint) this : destination;
            foreach (var link in from.Links)
            {
                if (ReferenceEquals(link.First, from) && ReferenceEquals(link.Second, to))
                {
                    return link;
                }
            }
            return null;
        }

        /// <summary>
        /// The far end of Links[index], or null past the end.
        /// </summary>
        public IWaypoint GetConnectedWaypoint(int index)
        {
            return index >= 0 && index < _links.Count ? _links[index].GetNext(this) : null;
        }

        /// <summary>
        /// Length of Links[index] driven away from this waypoint.
        /// </summary>
        public float GetConnectedWaypointDistance(int index)
        {
            var link = _links[index];
            return ReferenceEquals(link.First, this) ? link.DirectLinkLength : link.InverseLinkLength;
        }

        /// <summary>
        /// Picks one of TrafficTypes with a probability proportional to its chance; All when none
        /// is set.
        /// </summary>
        public VehicleTypeEnum GetRandomTrafficType()
        {
            if (_trafficTypes == null || _trafficTypes.Length == 0)
            {
                return VehicleTypeEnum.All;
            }
            float total = 0f;
            foreach (var type in _trafficTypes)
            {
                total += Mathf.Max(0f, type.Chance);
            }
            float value = Random.value*total;
            foreach (var type in _trafficTypes)
            {
                value -= Mathf.Max(0f, type.Chance);
                if (value <= 0f)
                {
                    return type.VehicleType;
                }
            }
            return _trafficTypes[_trafficTypes.Length - 1].VehicleType;
        }
    }
}
