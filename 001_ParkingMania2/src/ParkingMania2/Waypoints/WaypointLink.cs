using System;
using System.Linq;
using ParkingMania2.Geometry;
using UnityEngine;

namespace ParkingMania2.Waypoints
{
    /// <summary>
    /// Road from First to Second along a cubic Bezier curve, also drivable back when TwoWayLink
    /// is set. The curve handles are kept relative to their waypoints.
    /// </summary>
    [Serializable]
    public class WaypointLink
    {
        /// <summary>
        /// Turns up to this many degrees count as going straight on.
        /// </summary>
        private const float ForwardAngle = 30f;
        /// <summary>
        /// Turns beyond this many degrees count as turning back.
        /// </summary>
        private const float TurnBackAngle = 135f;

        [SerializeField]
        private Waypoint _first;
        [SerializeField]
        private Waypoint _second;
        [SerializeField]
        private bool _twoWayLink;
        [SerializeField]
        private WaypointType _type = WaypointType.TrafficAndNavigation;
        [SerializeField]
        private LinkNavigationDrawMode _navigationDrawMode = LinkNavigationDrawMode.Auto;
        [SerializeField]
        private Vector3 _firstOutShift;
        [SerializeField]
        private Vector3 _secondInShift;

        private Vector3 _lengthFirst;
        private Vector3 _lengthSecond;
        private float _length = -1f;

        /// <summary>
        /// Starts straight: the handles sit at a third and two thirds of the way.
        /// </summary>
        public WaypointLink(Waypoint first, Waypoint second, bool twoWayLink, WaypointType type = WaypointType.TrafficAndNavigation)
        {
            _first = first;
            _second = second;
            _twoWayLink = twoWayLink;
            _type = type;
            _firstOutShift = (second.Position - first.Position)/3f;
            _secondInShift = (first.Position - second.Position)/3f;
        }

        public Waypoint First
        {
            get { return _first; }
        }

        public Waypoint Second
        {
            get { return _second; }
        }

        public bool TwoWayLink
        {
            get { return _twoWayLink; }
        }

        public Vector3 FirstOutPoint
        {
            get { return _first.Position + _firstOutShift; }
            set { _firstOutShift = value - _first.Position; }
        }

        public Vector3 SecondInPoint
        {
            get { return _second.Position + _secondInShift; }
            set { _secondInShift = value - _second.Position; }
        }

        /// <summary>
        /// Length of the curve on the ground plane, measured again once an end has moved.
        /// </summary>
        public float DirectLinkLength
        {
            get
            {
                if (_length < 0f || _lengthFirst != _first.Position || _lengthSecond != _second.Position)
                {
                    _lengthFirst = _first.Position;
                    _lengthSecond = _second.Position;
                    _length = Bezier.GetLength(_lengthFirst, FirstOutPoint, SecondInPoint, _lengthSecond);
                }
                return _length;
            }
        }

        /// <summary>
        /// Length from Second back to First: the same curve, so the same length.
        /// </summary>
        public float InverseLinkLength
        {
            get { return DirectLinkLength; }
        }

        public Vector3 GetPointOnLink(float t)
        {
            return Bezier.GetPoint(_first.Position, FirstOutPoint, SecondInPoint, _second.Position, t);
        }

        public Vector3 GetFirstDerivativeOnLink(float t)
        {
            return Bezier.GetFirstDerivative(_first.Position, FirstOutPoint, SecondInPoint, _second.Position, t);
        }

        /// <summary>
        /// The other end of the link.
        /// </summary>
        public Waypoint GetNext(Waypoint from)
        {
            return ReferenceEquals(from, _first) ? _second : _first;
        }

        public bool CanUseFor(WaypointType type)
        {
            return (_type & type) != 0;
        }

        /// <summary>
        /// Turn hint for driving onto this link from previous. In Auto mode a hint is given only
        /// where the shared waypoint offers more than one way on; Never gives None, Always a hint
        /// everywhere. Right turns are positive angles seen from above.
        /// </summary>
        public LinkNavigationType GetLinkNavigationType(WaypointLink previous)
        {
            if (previous == null || _navigationDrawMode == LinkNavigationDrawMode.Never)
            {
                return LinkNavigationType.None;
            }
            bool joinAtFirst = ReferenceEquals(previous.First, _first) || ReferenceEquals(previous.Second, _first);
            var junction = joinAtFirst ? _first : _second;
            var cameFrom = previous.GetNext(junction);
            if (_navigationDrawMode == LinkNavigationDrawMode.Auto &&
                junction.Links.Count(l => !ReferenceEquals(l.GetNext(junction), cameFrom)) < 2)
            {
                return LinkNavigationType.None;
            }

            var incoming = ReferenceEquals(previous.Second, junction)
                ? previous.GetFirstDerivativeOnLink(1f)
                : -previous.GetFirstDerivativeOnLink(0f);
            var outgoing = joinAtFirst ? GetFirstDerivativeOnLink(0f) : -GetFirstDerivativeOnLink(1f);
            float cross = incoming.z*outgoing.x - incoming.x*outgoing.z;
            float dot = incoming.x*outgoing.x + incoming.z*outgoing.z;
            float angle = Mathf.Atan2(cross, dot)*Mathf.Rad2Deg;

            if (Mathf.Abs(angle) <= ForwardAngle)
            {
                return LinkNavigationType.Forward;
            }
            if (angle > TurnBackAngle)
            {
                return LinkNavigationType.Backward;
            }
            if (angle < -TurnBackAngle)
            {
                return LinkNavigationType.Left180;
            }
            return angle > 0 ? LinkNavigationType.Right90 : LinkNavigationType.Left90;
        }
    }
}
