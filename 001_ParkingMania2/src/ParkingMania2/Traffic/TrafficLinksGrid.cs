/*
 * Chooses where traffic may appear around the player: waypoints outside the camera's widened view,
 * reached by walking the waypoint graph from the waypoint nearest the selected vehicle.
 * InitializeGraph runs once and builds arrays indexed by Waypoint.Num: incoming links, spawn
 * eligibility, and extra two-way edges to nearby unlinked waypoints found through a k-d tree. Each
 * Update projects the viewport corners onto a horizontal plane at the player's height and derives
 * widened frustum planes and an enlarged ground quad. It then rebuilds SpawnPoints with
 * depth-first walks that stop at eligible waypoints lying outside InnerBounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Algorithms.KDTree;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Geometry;
using ParkingMania2.Vehicles;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Traffic
{
    public class TrafficLinksGrid
    {
        /// <summary>
        /// A place on a link given by a curve parameter; position and facing are recomputed from
        /// the link on every read. lookAtPoint adds the first derivative to the position, so an
        /// object looking at it faces along the link's tangent.
        /// </summary>
        public struct SpawnPoint
        {
            public WaypointLink link;
            public float time;
            public Vector3 position => link.GetPointOnLink(time);
            public Vector3 lookAtPoint => link.GetPointOnLink(time) + link.GetFirstDerivativeOnLink(time);
            public Waypoint waypoint => link.Second;
        }

        public List<SpawnPoint> SpawnPoints = new List<SpawnPoint>();

        /// <summary>
        /// Rebuilt every Update from the camera frustum; InnerBounds and OuterBounds are the same
        /// six planes pushed outward by InnerBoundsShift and OuterBoundsShift.
        /// </summary>
        public Plane[] VisibleAreaBounds = new Plane[6];
        public Plane[] InnerBounds = new Plane[6];
        public Plane[] OuterBounds = new Plane[6];
        /// <summary>
        /// Ground corners of the viewport in the order (0,0), (1,0), (1,1), (0,1), so neighbouring
        /// indices are neighbouring corners; OuterCameraPoints holds the same quad enlarged.
        /// </summary>
        public Vector3[] CameraPoints = new Vector3[4];
        public Vector3[] OuterCameraPoints = new Vector3[4];

        const float OuterBoundsShift = 35;
        const float InnerBoundsShift = 15;

        const float nearestDistanceForLink = 5;

        /// <summary>
        /// A 0.1-unit box moved onto each visited waypoint so the frustum planes can be tested
        /// against it. Its size comes from the static field below, which is initialised before any
        /// instance exists.
        /// </summary>
        private Bounds _pointBounds = new Bounds(Vector3.zero, _pointBoundsSize);
        private Plane _playerPlane = new Plane();

        private WaypointXZTree _allWaypointTree;
        /// <summary>
        /// For each waypoint index, the links whose GetNext from their owning waypoint lands on
        /// that waypoint; dfsInverse walks these.
        /// </summary>
        private List<WaypointLink>[] _inverseGraph;
        /// <summary>
        /// Two-way extra edges between a waypoint and a nearby spawn-eligible waypoint that shares
        /// no link with it.
        /// </summary>
        private List<int>[] _additionalGraph;

        private Waypoint[] _waypoints;

        private bool[] _canUseForSpawn;

        /// <summary>
        /// Visited marks for PlaceSpawnPoints; they are cleared once per rebuild and not between
        /// walks, so each later walk skips waypoints an earlier one visited.
        /// </summary>
        private bool[] _used;

        private List<KeyValuePair<int, int>> _dfsGizmos = new List<KeyValuePair<int, int>>();


        public void Initialize(WaypointsRoot waypointsRoot)
        {
            if (waypointsRoot == null)
            {
                TorralioLogger.Error("WaypointsRoot not found");
                return;
            }

            InitializeGraph(waypointsRoot);
        }

        /// <summary>
        /// Order matters: the outer quad copies the corners just computed, the shifted planes copy
        /// the fresh frustum planes, and PlaceSpawnPoints tests against the new InnerBounds.
        /// </summary>
        public void Update()
        {
            Vector3 center = WorldContainer.Instance.CurrentPlayerVehicle.transform.position;
            CalculatePoints(center);
            VisibleAreaBounds = GeometryUtility.CalculateFrustumPlanes(CameraMovement.Instance.Camera);
            CopyAndShiftPlanes(VisibleAreaBounds, InnerBounds, InnerBoundsShift);
            CopyAndShiftPlanes(VisibleAreaBounds, OuterBounds, OuterBoundsShift);
            CopyAndShiftPoints(CameraPoints, OuterCameraPoints, OuterBoundsShift);

            PlaceSpawnPoints();
        }

        static Vector3 _pointBoundsSize = 0.1f * Vector3.one;

        public void InitializeGraph(WaypointsRoot waypointsRoot)
        {
            // Every array here is indexed by Waypoint.Num, so each waypoint's Num has to match its
            // index in this array.
            _waypoints = waypointsRoot.GetWaypoints();

            int n = _waypoints.Length;

            _inverseGraph = new List<WaypointLink>[n];
            _additionalGraph = new List<int>[n];

            for (int i = 0; i < n; i++)
            {
                _inverseGraph[i] = new List<WaypointLink>();
                _additionalGraph[i] = new List<int>();
            }

            _canUseForSpawn = new bool[n];

            _used = new bool[n];

            foreach (var w in _waypoints)
            {
                foreach (var link in w.Links)
                {
                    var nextW = link.GetNext(w);

                    // Every link is recorded as incoming on its far end, including links that
                    // cannot carry traffic, so dfsInverse can follow both kinds.
                    _inverseGraph[nextW.Num].Add(link);

                    if (!link.CanUseFor(WaypointType.Traffic))
                        continue;

                    // A courtyard waypoint whose traffic types are not exactly one entry, and
                    // whose first type is not pedestrian, is not made spawnable through this link;
                    // any other traffic link marks its owner.
                    if (w.LayoutType == LayoutType.Courtyart &&
                        w.TrafficTypes.Length != 1 &&
                        w.TrafficTypes[0].VehicleType != VehicleTypeEnum.Pedestrian)
                    {
                        continue;
                    }

                    _canUseForSpawn[w.Num] = true;
                }
            }
            _allWaypointTree = WaypointXZTree.BuildFromWaypoints(_waypoints);

            foreach (var w in _waypoints)
            {
                int c = 0;     // can be two connected points on link if they segment is too long, so it's protect from it
                var neighbours = _allWaypointTree.NearestNeighbors(w, 5);
                while (neighbours.MoveNext())
                {
                    var nearest = neighbours.Current;

                    // A neighbour that is the waypoint itself or shares a link with it in either
                    // direction only raises c; the first unrelated neighbour ends the search.
                    if (nearest.Num == w.Num || nearest.GetLink(w) != null || w.GetLink(nearest) != null)
                        c++;
                    else
                    {
                        // After at least two related neighbours, an unrelated one 5 or more units
                        // away gets no edge; otherwise it is linked both ways if it is spawnable.
                        // Example: the waypoint itself plus one linked neighbour give c = 2, so a
                        // waypoint 6 units off is skipped and one 4 units off is connected.
                        if (c >= 2 && neighbours.CurrentDistance >= nearestDistanceForLink)
                            break;

                        if (_canUseForSpawn[nearest.Num])
                        {
                            if (!_additionalGraph[w.Num].Contains(nearest.Num))
                                _additionalGraph[w.Num].Add(nearest.Num);

                            if (!_additionalGraph[nearest.Num].Contains(w.Num))
                                _additionalGraph[nearest.Num].Add(w.Num);
                        }

                        break;
                    }
                }
            }
        }

        private Waypoint GetNearestWaypoint(Vector3 position)
        {
            var neighbours = _allWaypointTree.NearestNeighbors(position, 1);
            // Returns null only when the tree yields no neighbour at all.
            if (neighbours.MoveNext())
                return neighbours.Current;

            return null;
        }

        private void dfsDirect(Waypoint current, Waypoint previous = null, bool navigationAllowed = true)
        {
            int index = current.Num;

            // Non-root calls stop at visited waypoints. The root call (previous null) goes on even
            // if visited, which lets dfsDirect expand from the waypoint dfsInverse already marked.
            if (_used[index] && previous != null) return;

            _pointBounds.center = current.Position;

            // An eligible, unvisited waypoint whose box does not touch the widened frustum becomes
            // a spawn point at time 0 of its first traffic link. The walk goes no further through
            // it, and it is not marked as visited.
            if (_canUseForSpawn[index] &&
                !_used[index] &&
                !GeometryUtility.TestPlanesAABB(InnerBounds, _pointBounds))
            {
                SpawnPoints.Add(new SpawnPoint()
                {
                    link = current.Links.First((l) => l.CanUseFor(WaypointType.Traffic)),
                    time = 0
                });

                return;
            }

            _used[index] = true;

            foreach (var link in current.Links)
            {
                // Links that cannot carry traffic are always followed; traffic links are followed
                // only until the path crosses a non-traffic one, after which navigationAllowed
                // stays false for that branch.
                bool inverse = !link.CanUseFor(WaypointType.Traffic);

                if (!navigationAllowed && !inverse)
                    continue;

                var next = link.GetNext(current);

                if (_used[next.Num]) continue;

                dfsDirect(next, current, (navigationAllowed && !inverse));
            }
        }

        private void dfsInverse(Waypoint current, Waypoint previous = null, bool navigationAllowed = true)
        {
            int index = current.Num;

            if (_used[index] && previous != null) return;

            _pointBounds.center = current.Position;

            if (_canUseForSpawn[index] &&
                !_used[index] &&
                !GeometryUtility.TestPlanesAABB(InnerBounds, _pointBounds))
            {
                SpawnPoints.Add(
                    new SpawnPoint()
                    {
                        link = _waypoints[index].Links.First((l) => l.CanUseFor(WaypointType.Traffic)),
                        time = 0
                    }
                );

                return;
            }

            _used[index] = true;

            // Same rules as dfsDirect, but over the incoming links stored in _inverseGraph.
            foreach (var link in _inverseGraph[index])
            {
                bool inverse = !link.CanUseFor(WaypointType.Traffic);

                if (!navigationAllowed && !inverse)
                    continue;

                var next = link.GetNext(current);

                if (_used[next.Num]) continue;

                dfsInverse(next, current, (navigationAllowed && !inverse));
            }
        }

        private void PlaceSpawnPoints()
        {
            SpawnPoints.Clear();

            if (!GameInfo.IsInGame)
                return;

            // The search starts at the waypoint nearest the selected vehicle's stored garage
            // position, not the live vehicle transform. Outside a game, or with no waypoint found,
            // the list stays empty.
            Waypoint current = GetNearestWaypoint(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Position
                .ToVector3());

            if (current == null)
                return;

            for (int i = 0; i < _waypoints.Length; i++)
                _used[i] = false;

            dfsInverse(current);
            dfsDirect(current);

            // Extra walks start from the nearby unlinked waypoints. They share the same _used
            // marks, so they add only waypoints the first two walks did not visit.
            for (int i = 0; i < _additionalGraph[current.Num].Count; i++)
            {
                int nearest = _additionalGraph[current.Num][i];
                dfsInverse(_waypoints[nearest]);
            }
        }

        public bool CheckInsideVisibleArea(Vector3 source)
        {
            // Both checks use only x and z, so height is ignored; the quads reflect the last
            // Update.
            return Math3d.IsInsideConvexHullXZ(source, CameraPoints);
        }

        public bool CheckInsideOuterArea(Vector3 source)
        {
            return Math3d.IsInsideConvexHullXZ(source, OuterCameraPoints);
        }


        private void CalculatePoints(Vector3 center)
        {
            _playerPlane.SetNormalAndPosition(Vector3.up, center);

            CameraPoints[0] = GetCameraIntersection(0, 0);
            CameraPoints[1] = GetCameraIntersection(1, 0);
            CameraPoints[2] = GetCameraIntersection(1, 1);
            CameraPoints[3] = GetCameraIntersection(0, 1);
        }

        private void CopyAndShiftPoints(Vector3[] sourcePoints, Vector3[] distPoints, float shift)
        {
            for (int i = 0; i < sourcePoints.Length; i++)
            {
                // Each corner moves away from both its previous and its next corner by shift along
                // each edge's unit direction. With (x,z) corners (0,0), (10,0), (10,10), (0,10)
                // and shift 35, corner 0 gets (0,-35) from its previous corner (0,10) and (-35,0)
                // from its next corner (10,0), ending at (-35,-35). The index expression wraps i =
                // 0 to the last corner.
                distPoints[i] = sourcePoints[i] +
                                (sourcePoints[i] - sourcePoints[(i - 1 < 0 ? i - 1 + sourcePoints.Length : i - 1) % sourcePoints.Length]).normalized * shift +
                                (sourcePoints[i] - sourcePoints[(i + 1) % sourcePoints.Length]).normalized * shift;
            }
        }

        private void CopyAndShiftPlanes(Plane[] sourcePlanes, Plane[] destPlanes, float shift)
        {
            for (int i = 0; i < sourcePlanes.Length; i++)
            {
                destPlanes[i] = sourcePlanes[i];
                // Unity's frustum planes face inward, so raising distance moves each plane outward
                // by shift units and widens the volume.
                destPlanes[i].distance += shift;
            }
        }

        /// <summary>
        /// Casts the ray through a viewport corner onto the horizontal plane through the player and
        /// returns the point at the distance Raycast reports.
        /// </summary>
        private Vector3 GetCameraIntersection(float x, float y)
        {
            var cameraComponent = CameraMovement.Instance.GetComponent<Camera>();
            var ray = cameraComponent.ViewportPointToRay(new Vector3(x, y, 0));
            _playerPlane.Raycast(ray, out var distance);
            return ray.origin + ray.direction * distance;
        }
    }
}
