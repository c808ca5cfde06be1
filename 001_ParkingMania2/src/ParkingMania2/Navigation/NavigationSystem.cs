/*
 * Finds routes through the waypoint graph and tracks which zone the player's vehicle is in,
 * passing all graph work to a PathFinder component on the same GameObject. The navigator state and
 * target are static, so every instance and caller shares them, and each setter raises its event
 * only when the value really changes. Update limits how often the player's position is pushed to
 * the path finder, and a ZoneChangedEvent is raised through GameEventSystem once the player's
 * current link lies inside a new zone. Initialize must run before most query methods, since they
 * dereference _pathFinder, and a shared lock keeps location updates and player path searches from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Engine;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Vehicles;
using ParkingMania2.Waypoints;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy;
using UnityEngine;

namespace ParkingMania2.Navigation
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Result of GetPointNavigationInfo: the queried point, the player's distance to it as the path
    /// finder measures it, the waypoint path toward it, and the array the search returned as
    /// previous. Path and Previous are null when no path finder is set or the point is closer than
    /// MinDistance.
    /// </summary>
    public struct PointNavigationInfo
    {
        public Vector3 Point;
        public List<IWaypoint> Path;
        public IWaypoint[] Previous;

        public float Distance;

        public PointNavigationInfo(Vector3 point, float distance, List<IWaypoint> path, IWaypoint[] previous)
        {
            Distance = distance;
            Path = path;
            Point = point;
            Previous = previous;
        }
    }

    public class NavigationSystem : MonoBehaviour, INavigationSystem, ILocationSystem
    {
        private PathFinder _pathFinder;
        private string _lastZone;

        public static event Action NavigatorStateChanged;

        public static event Action NavigatorTargetChanged;

        /// <summary>
        /// Starts as On, so navigation is enabled until something sets it Off.
        /// </summary>
        private static Economy.Visualization.NavigatorState _navigatorState = NavigatorState.On;

        public static NavigatorState NavigatorState
        {
            get
            {
                return _navigatorState;
            }
            set
            {
                // Assigning the current value again is silent, so listeners only hear real
                // changes.
                if (_navigatorState != value)
                {
                    _navigatorState = value;
                    if (NavigatorStateChanged != null)
                    {
                        NavigatorStateChanged();
                    }
                }
			}
		} 

        private static readonly object _locker = new object();

        private static Vector3? _navigatorTarget;

        public static Vector3? NavigatorTarget
        {
            get
            {
                return _navigatorTarget;
            }
            set
            {
                if (_navigatorTarget != value)
                {
                    _navigatorTarget = value;
                    if (NavigatorTargetChanged != null)
                    {
                        NavigatorTargetChanged();
                    }
                }
            }
        } 

        /// <summary>
        /// The target is cleared before the state turns Off, so NavigatorTargetChanged listeners
        /// run before NavigatorStateChanged listeners.
        /// </summary>
        public static void DisableNavigation()
        {
            NavigatorTarget = null;
            NavigatorState = Economy.Visualization.NavigatorState.Off;
        }

        /// <summary>
        /// Picks the target with the shortest path distance, but queries the path finder as little
        /// as it can by visiting targets in order of straight-line distance from the selected
        /// vehicle.
        /// </summary>
        public static void SetNearestTarget(List<Vector3g> targets)
        {
            var ns = GameEngine.Instance.NavigationSystem as NavigationSystem;
            if (ns == null)
            {
                return;
            }

            // An empty list clears the player's target, and a single target is taken as-is without
            // any path query.
            if (targets.Count == 0)
            {
                PlayerManager.Instance.Player.City.PlayerNavigationTarget = null;
            }
            else if (targets.Count == 1)
            {
                PlayerManager.Instance.Player.City.PlayerNavigationTarget = targets[0];
            }
            else
            {
                Vector3 playerPos = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Position.ToVector3();
                var orderedByPlayerDistance = targets.Select(t => t.ToVector3()).OrderBy(t => Vector3.Distance(t, playerPos)).ToList();
                float playerDistanceToTarget = float.MaxValue;
                Vector3 bestTarget = Vector3.zero;

                foreach (var target in orderedByPlayerDistance)
                {
                    // Stops once a target's straight-line distance exceeds the best path distance
                    // so far; e.g. straight distances 10, 20, 40 with path distances 30 and 25 for
                    // the first two give a best of 25, so the third (40 > 25) ends the loop and
                    // the second target wins.
                    if (Vector3.Distance(target, playerPos) > playerDistanceToTarget)
                    {
                        break;
                    }
                    float targetDistance = ns.GetPlayerDistance(target);
                    if (targetDistance < playerDistanceToTarget)
                    {
                        playerDistanceToTarget = targetDistance;
                        bestTarget = target;
                    }
                }

                PlayerManager.Instance.Player.City.PlayerNavigationTarget = bestTarget.ToVector3g();
            }
        }

        public string CurrentZone
        {
            get
            {
                return _lastZone;
            }
        }

        /// <summary>
        /// True for any state other than Off; setting true always stores On, so any other enabled
        /// state is replaced.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return NavigatorState != Economy.Visualization.NavigatorState.Off;
            }
            set
            {
                NavigatorState = value == false ? Economy.Visualization.NavigatorState.Off : Economy.Visualization.NavigatorState.On;
            }
        }

        public WaypointLink CurrentPlayerLink
        {
            get
            {
                return _pathFinder.CurrentPlayerLink;
            }
        }

        public Vector3 CurrentPlayerProjection
        {
            get
            {
                return _pathFinder.PlayerProjectionOnLink;
            }
        }



        private float _lastUpdate;

        /// <summary>
        /// Seconds of unscaled time, so the interval keeps running while the game's time scale is
        /// changed.
        /// </summary>
        private const float UpdateInverval = 0.5f;
        /// <summary>
        /// Set by FindWay when it reads the cached player position; Update uses it to skip one zone
        /// refresh.
        /// </summary>
        private bool _playerPositionUpdated;

        /// <summary>
        /// Compared with Vector3.Distance in FindWay; start and finish nearer than this produce no
        /// route.
        /// </summary>
        private const float MinDistance = 3f;




        public void Initialize(ParkingMania2.Engine.Location location, WaypointsRoot waypointsRoot)
        {
            // A null location turns navigation off for every caller, because the navigator state
            // and target are static.
            if (location == null)
            {
                DisableNavigation();
                Destroy(_pathFinder);
                return;
            }

            // Needs a PathFinder component on the same GameObject; GetComponent returns null
            // otherwise.
            _pathFinder = gameObject.GetComponent<PathFinder>();
            _pathFinder.InitHelper(waypointsRoot);
        }

        public void Unitialize(ParkingMania2.Engine.Location location, WaypointsRoot waypointsRoot)
        {
            // With the reference cleared, Update returns at once, but the query methods that use
            // _pathFinder no longer work.
            _pathFinder = null;
        }

        private void Update()
        {
            if (_pathFinder == null)
            {
                return;
            }

            if (!GameInfo.IsPlaying)
            {
                // Clearing the zone means the first check after play resumes raises a
                // ZoneChangedEvent again.
                _lastZone = null;
            }
            else if (!_playerPositionUpdated)
            {
                Vehicle vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
                UpdateCurrentZone(vehicle);
            }
            else
            {
                // A FindWay call already used the player's position, so this frame only restarts
                // the interval and clears the flag, skipping one zone refresh.
                _lastUpdate = Time.unscaledTime;
                _playerPositionUpdated = false;
            }
        }

        public void UpdateCurrentZone(IVehicle vehicle)
        {
            UpdateCurrentZone(vehicle, false);
        }

        public void UpdateCurrentZone(IVehicle vehicle, bool ignoreLastPosition)
        {
            // The path finder's location is refreshed at most once per UpdateInverval unless
            // ignoreLastPosition forces it; the zone check below runs on every call.
            if (ignoreLastPosition || _lastUpdate + UpdateInverval < Time.unscaledTime)
            {
                lock (_locker)
                {
                    _pathFinder.UpdateLocation(vehicle.Transform.position, vehicle.Transform.rotation, ignoreLastPosition);
                }
                _lastUpdate = Time.unscaledTime;
            }

            if (_pathFinder.CurrentPlayerLink != null)
            {
                // An event fires when no zone is known yet, or when both ends of the current link
                // lie in a zone other than the last one; with last zone A, a link from A to B
                // changes nothing, and only a later link from B to B switches to B.
                var startZone = _pathFinder.CurrentPlayerLink.First.ZoneName;
                // Is start zone in same with finish?
                if ((!startZone.Equals(_lastZone) && _pathFinder.CurrentPlayerLink.Second.ZoneName.Equals(startZone)) || _lastZone == null)
                {
                    GameEventSystem.Instance.AddEvent(new ZoneChangedEvent(startZone));
                    _lastZone = startZone;
                }
            }

        }

        public string GetZoneName(Vector3 position)
        {
            IWaypoint wp, wp2;
            Vector3 projection;
            _pathFinder.GetNearestWaypoints(out wp, out wp2, out projection, position, Vector3.zero, true, null);
            if (wp2 == null && wp == null)
            {
                return "ZoneNotFound";
            }
            // When both waypoints are found, the second one's zone wins; the casts expect the path
            // finder to return Waypoint instances.
            if (wp2 == null)
            {
                return ((Waypoint)wp).ZoneName;
            }
            return ((Waypoint)wp2).ZoneName;
        }

        public string GetZoneName(Vector3g position)
        {
            return GetZoneName(new Vector3(position.X, position.Y, position.Z));
        }

        public static string GetZoneNameStatic(Vector3g position)
        {
            // Expects the engine's navigation system to be this class; otherwise the cast yields
            // null.
            return (GameEngine.Instance.NavigationSystem as NavigationSystem).GetZoneName(position);
        }


        public List<IWaypoint> FindWay()
        {
            IWaypoint[] previous;
            return FindWay(out previous);
        }

        public List<IWaypoint> FindWay(out IWaypoint[] previous)
        {
            previous = null;
            if (!IsEnabled)
            {
                return null;
            }

            if (!_navigatorTarget.HasValue)
            {
                return null;
            }

            // Tells the next Update that the player's position was just used, so it skips one zone
            // refresh.
            _playerPositionUpdated = true;

            return FindWay(WorldContainer.Instance.CurrentPlayerVehicle.CachedPosition, _navigatorTarget.Value, WorldContainer.Instance.CurrentPlayerVehicle.CachedRotation, out previous);
        }

        public List<IWaypoint> FindWay(Vector3 target, out IWaypoint[] previous)
        {
            return FindWay(WorldContainer.Instance.CurrentPlayerVehicle.CachedPosition, target, WorldContainer.Instance.CurrentPlayerVehicle.CachedRotation, out previous);
        }

        public List<IWaypoint> FindWayBetweenParking(Vector3 start, Vector3 finish, out IWaypoint[] previous)
        {
            return _pathFinder.FindPathBetweenParkings(start, finish, out previous);
        }


        public List<IWaypoint> FindWay(Vector3 start, Vector3 finish, Quaternion startDirection, out IWaypoint[] previousWP)
        {
            if (_pathFinder == null)
            {
                previousWP = null;
                return null;
            }
            if (Vector3.Distance(start, finish) < MinDistance)
            {
                previousWP = null;
                return null;
            }
            // Shares the lock with UpdateCurrentZone, so a search never runs while the path
            // finder's player location is being changed.
            lock (_locker)
            {
                List<IWaypoint> way = _pathFinder.FindPathFromPlayer(start, finish, startDirection, out previousWP);
                return way;
            }
        }

        public List<PointNavigationInfo> GetPointsNavigationInfo(List<Vector3> points)
        {
            return points.Select(p => GetPointNavigationInfo(p)).ToList();
        }

        public PointNavigationInfo GetPointNavigationInfo(Vector3 point)
        {
            IWaypoint[] previous;
            var followingPath = FindWay(point, out previous);
            // Previous is set through the initializer after construction, replacing the null
            // passed to the constructor.
            return new PointNavigationInfo(point, GetPlayerDistance(point), followingPath, null) { Previous = previous };
        }

        public List<Waypoint> GetWayWithLength(Waypoint start, int length = 10)
        {
            return GetWayWithLength(start, length, WaypointType.Traffic);
        }

        /// <summary>
        /// Makes a random walk of up to length steps from start, so the list holds at most length +
        /// 1 waypoints. It stops early when a waypoint has no links or no link allows allowedType.
        /// At each step it starts at a random link and scans the others in turn; with 4 links and
        /// index 2 it checks links 2, 3, 0, 1 and follows the first usable one.
        /// </summary>
        public List<Waypoint> GetWayWithLength(Waypoint start, int length, WaypointType allowedType)
        {
            List<Waypoint> points = new List<Waypoint>(length);
            points.Add(start);
            for (int i = 0; i < length; i++)
            {
                int count = points[i].Links.Count;
                if (count == 0)
                {
                    return points;
                }
                var index = UnityEngine.Random.Range(0, count);
                var j = 0;
                // put out all links with wrong type
                for (; j < count && !points[i].Links[(index + j) % count].CanUseFor(allowedType); ++j) ;
                // no links found
                if (j >= count)
                {
                    break;
                }
                // GetNext gives the link's end that is not the current waypoint, which is how the
                // walk moves along links in either direction.
                points.Add(points[i].Links[(index + j) % count].GetNext(points[i]));
            }

            return points;
        }

        public void ChangeLinkDistance(int startNum, int endNum, float weight)
        {
            _pathFinder.SetWeight(startNum, endNum, weight);
        }

        public bool CanRevertLastModification
        {
            get
            {
                return _pathFinder.CanRevertLastModification;
            }
        }

        public void ResetAllModifications()
        {
            _pathFinder.ResetAllModifications();
        }

        public void RevertLastModification()
        {
            _pathFinder.RevertLastModification();
        }

        /// <summary>
        /// Returns the projected point the path finder computes near the position, not the position
        /// of a waypoint.
        /// </summary>
        public Vector3 GetNearestWaypoint(Vector3 position)
        {
            Vector3 projection;
            IWaypoint wp, wpN;
            _pathFinder.GetNearestWaypoints(out wp, out wpN, out projection, position, Vector3.zero, false, null);
            return projection;
        }

        /// <summary>
        /// Measures from the player's cached position, the same one FindWay uses, so distances and
        /// routes agree.
        /// </summary>
        public float GetPlayerDistance(Vector3 vector3)
        {
            return _pathFinder.GetPlayerDistance(WorldContainer.Instance.CurrentPlayerVehicle.CachedPosition, vector3);
        }

        public float GetPlayerDistance(IWaypoint waypoint)
        {
            return _pathFinder.GetPlayerDistance(WorldContainer.Instance.CurrentPlayerVehicle.CachedPosition, waypoint);
        }
    }
}
