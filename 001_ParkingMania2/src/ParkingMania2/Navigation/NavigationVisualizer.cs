/*
 * Draws the navigation route as a mesh strip in two places. One copy goes on the world map layer,
 * and arrows are added on the default layer in the city. The component is a singleton that turns
 * itself on and off with the navigator state. Each frame, Update draws the cached draw list. It
 * recomputes the route only when no computation is pending and the player's vehicle has moved more
 * than MaxDistanceToPath from the last path. A route is found as waypoints, turned into directed
 * links, and debounced against the previous route. Its per-link meshes are cached in arrays
 * indexed by waypoint numbers, and the result is stored in _lastPath and _drawList for DrawPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.Geometry;
using ParkingMania2.UGUI.World;
using ParkingMania2.Waypoints;
using UniRx;
using UnityEngine;

namespace ParkingMania2.Navigation
{
    /// <summary>
    /// Keeps one live instance through the static Instance property; Awake destroys any later copy.
    /// </summary>
    public class NavigationVisualizer : MonoBehaviour
    {
        public Material CityNavigationMaterial;
        public Material MapNavigationMaterial;
        public Material CityNavigationAdditionalMaterial;
        public Material MapNavigationAdditionalMaterial;
        public Material CircleMaterial;

        /// <summary>
        /// Each value doubles as the first index of _meshes and as the slot used in the material
        /// arrays, so MainPath uses slot 0 and MissionPath1 uses slot 1.
        /// </summary>
        public enum NavigationPathType
        {
            MainPath,
            MissionPath1
        }

        /// <summary>
        /// Holds one route as directed links, with positions measured as distance along the route
        /// from its start. The normalized copies are those distances divided by PathLength, which
        /// is the 0 to 1 range the map shader receives.
        /// </summary>
        public class PathInfo
        {
            /// <summary>
            /// A single shared empty instance is returned for "no route", so every caller that gets
            /// EmptyPath holds the same Path list.
            /// </summary>
            private static PathInfo _emptyPath = new PathInfo(new List<WaypointLink>(), new List<LinkNavigationType>(),
                0, 0, 0);

            private float _playerPosition;

            public PathInfo(List<WaypointLink> path, List<LinkNavigationType> linkTypes, float pathLength,
                float playerPosition, float targetPosition)
                : this(path, linkTypes, pathLength, playerPosition, targetPosition, NavigationPathType.MainPath)
            {

            }
            public PathInfo(List<WaypointLink> path, List<LinkNavigationType> linkTypes, float pathLength,
                float playerPosition, float targetPosition, NavigationPathType pathType)
            {
                Path = path;
                LinkTypes = linkTypes;
                PathLength = pathLength;
                PlayerPosition = playerPosition;
                TargetPosition = targetPosition;
                PlayerPositionNormalized = playerPosition / pathLength;
                TargetPositionNormalized = targetPosition / pathLength;
                PathType = pathType;
            }

            /// <summary>
            /// Returns the shared empty route used when no path can be built.
            /// </summary>
            public static PathInfo EmptyPath
            {
                get { return _emptyPath; }
            }

            /// <summary>
            /// A route with no links counts as empty; clearing Path in place also makes an existing
            /// route empty.
            /// </summary>
            public bool IsEmpty
            {
                get { return Path.Count == 0; }
            }

            /// <summary>
            /// The setter keeps PlayerPositionNormalized in step, so CheckDistanceToPath can move
            /// the player along an existing route without rebuilding it.
            /// </summary>
            public float PlayerPosition
            {
                get { return _playerPosition; }
                set
                {
                    _playerPosition = value;
                    PlayerPositionNormalized = _playerPosition / PathLength;
                }
            }

            public float TargetPosition { get; private set; }
            public float PlayerPositionNormalized { get; private set; }
            public float TargetPositionNormalized { get; private set; }
            public float PathLength { get; private set; }
            public List<WaypointLink> Path { get; private set; }
            public List<LinkNavigationType> LinkTypes { get; private set; }
            public NavigationPathType PathType { get; private set; }
            /// <summary>
            /// When true, DrawPath may draw the city arrow mesh of the first link even though that
            /// link's navigation type is None.
            /// </summary>
            public bool DrawFirstLink { get; set; }
        }


        private Mesh _circleMesh;
        /// <summary>
        /// Slot 0 holds the main material, and slots 1 to 3 hold separate instantiated copies of
        /// the additional material. Each path type therefore sets its own shader values without
        /// affecting the others.
        /// </summary>
        private Material[] _cityMaterials;
        private Material[] _mapMaterials;

        /// <summary>
        /// Holds the route last produced by CalculatePath; DrawPath reads it through _drawList.
        /// </summary>
        private PathInfo _lastPath = PathInfo.EmptyPath;
        /// <summary>
        /// Starts at the minimum date, so the first gap measured in UpdatePath is far above
        /// MaximumDifferentPathTime and the first differing route is accepted at once.
        /// </summary>
        private DateTime _lastUpdateTime = DateTime.MinValue;

        private int _startID;
        private int _endID;
        private int _pathLengthID;
        private int _realtimeID;

        private float _mapPathWidth;

        private const int DefaultLayer = 0;
        private const int WorldMapLayer = 16;
        /// <summary>
        /// Seconds that a differing route must keep appearing before UpdatePath replaces the
        /// current one, unless a forced update is pending.
        /// </summary>
        private const float MaximumDifferentPathTime = 1.5f;
        /// <summary>
        /// Distance along the route from the player to the point reported through TargetPosition.
        /// </summary>
        private const float DistanceToTarget = 15f;

        private float _fullLength;
        private IWaypoint[] previousPoint;
        /// <summary>
        /// Accumulated seconds during which CalculatePath produced a route that was not a
        /// continuation of the current one.
        /// </summary>
        private float _differentPathTime;
        /// <summary>
        /// Set when the world map is shown while navigating, so the next differing route skips the
        /// debounce.
        /// </summary>
        private bool _forceUpdatePath;
        /// <summary>
        /// True while a route computation is pending; UpdatePathAsync starts no second one until
        /// the callback clears it.
        /// </summary>
        private bool _updating;
        private IDisposable _calculatePath;
        private static NavigationVisualizer _instance;
        private IDisposable _updateMissionTargets;

        /// <summary>
        /// Paths drawn every frame. UpdateDrawListPath refills it with just _lastPath.
        /// </summary>
        private List<PathInfo> _drawList = new List<PathInfo>();
        public static NavigationVisualizer Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Point on the current route DistanceToTarget units ahead of the player, or the route's
        /// final waypoint when the route is shorter.
        /// </summary>
        public Vector3 TargetPosition { get; private set; }
        /// <summary>
        /// Caches the shader property IDs once, since DrawPath sets four properties per path every
        /// frame. It then subscribes to the navigator events, which OnDestroy removes.
        /// </summary>
        private void Awake()
        {
            if (_instance != null)
            {
                TorralioLogger.Error("Navigation visualizer already have instance");
                Destroy(gameObject);
                return;
            }
            _instance = this;

            _startID = Shader.PropertyToID("_Start");
            _endID = Shader.PropertyToID("_End");
            _pathLengthID = Shader.PropertyToID("_PathLength");
            _realtimeID = Shader.PropertyToID("_RealTime");

            _cityMaterials = InitMaterialArray(CityNavigationMaterial, CityNavigationAdditionalMaterial, 4);
            _mapMaterials = InitMaterialArray(MapNavigationMaterial, MapNavigationAdditionalMaterial, 4);
            // The circle drawn at a mission target is 1.5 times the map path width, and DrawPath
            // also uses this width to shorten the end of mission paths.
            _mapPathWidth = MapNavigationAdditionalMaterial.GetFloat("_Width");
            _circleMesh = GenerateCircleMesh(32, _mapPathWidth * 1.5f);

            NavigationSystem.NavigatorStateChanged += OnNavigatorStateChanged;
            NavigationSystem.NavigatorTargetChanged += OnNavigatorTargetChanged;
        }

        private void OnDestroy()
        {
            NavigationSystem.NavigatorTargetChanged -= OnNavigatorTargetChanged;
            NavigationSystem.NavigatorStateChanged -= OnNavigatorStateChanged;
        }
        private void OnEnable()
        {
            if (WorldMapRender.Instance != null)
            {
                WorldMapRender.Instance.MapRenderSettingsSwitched += OnMapRenderSettingsSwitched;
            }
        }

        private void OnDisable()
        {
            if (WorldMapRender.Instance != null)
            {
                WorldMapRender.Instance.MapRenderSettingsSwitched -= OnMapRenderSettingsSwitched;
            }
        }

        /// <summary>
        /// Builds a flat triangle fan in the XZ plane around the origin. Each triangle joins the
        /// centre, the previous rim vertex and that vertex rotated by 360/points degrees about Y.
        /// For 32 points the step is 11.25 degrees, which gives 34 vertices and 32 triangles; the
        /// last rim vertex lands back on the first.
        /// </summary>
        private Mesh GenerateCircleMesh(int points, float radius)
        {
            float degree = 360.0f / points;
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            Quaternion rotation = Quaternion.Euler(0, degree, 0);

            vertices.Add(new Vector3(0, 0, 0));
            vertices.Add(new Vector3(0, 0, radius));
            vertices.Add(rotation * vertices[1]);

            triangles.Add(0);
            triangles.Add(1);
            triangles.Add(2);

            for (var i = 0; i < points - 1; i++)
            {
                triangles.Add(0);
                triangles.Add(vertices.Count - 1);
                triangles.Add(vertices.Count);
                vertices.Add(rotation * vertices[vertices.Count - 1]);
            }
            Mesh newMesh = new Mesh();
            newMesh.vertices = vertices.ToArray();
            newMesh.triangles = triangles.ToArray();
            return newMesh;
        }

        /// <summary>
        /// Index 0 holds the main material itself, and every other index gets its own Instantiate
        /// copy of the additional material.
        /// </summary>
        private Material[] InitMaterialArray(Material main, Material additional, int size)
        {
            Material[] materials = new Material[size];
            materials[0] = main;
            for (int i = 1; i < size; i++)
            {
                materials[i] =
                    Instantiate(additional);
            }
            return materials;
        }
        /// <summary>
        /// Forces the next route to be applied without the debounce when the world map profile is
        /// switched on during navigation, and refreshes the draw list with the current route.
        /// </summary>
        private void OnMapRenderSettingsSwitched(WorldMapRender.MapRenderSettings settings)
        {
            _forceUpdatePath = settings.RenderProfile == RenderMapProfile.WorldMap &&
                               NavigationSystem.NavigatorState == NavigatorState.On;
            UpdateDrawListPath();
        }
        private void UpdateDrawListPath()
        {
            _drawList.Clear();
            _drawList.Add(_lastPath);
        }

        /// <summary>
        /// Disabling the component stops Update, so no path is drawn or recomputed while the
        /// navigator is off. A pending forced update is also dropped.
        /// </summary>
        private void OnNavigatorStateChanged()
        {
            enabled = NavigationSystem.NavigatorState == NavigatorState.On;
            _forceUpdatePath = _forceUpdatePath && enabled;
        }

        /// <summary>
        /// Cancels a pending route computation and clears _updating so a new one can start. It then
        /// empties the current route's link list in place, which also empties the entry in
        /// _drawList. An empty route makes CheckDistanceToPath return false, so the next Update
        /// recalculates.
        /// </summary>
        private void OnNavigatorTargetChanged()
        {
            if (_calculatePath != null)
            {
                _calculatePath.Dispose();
                _calculatePath = null;
                _updating = false;
            }
            _lastPath.Path.Clear();
        }

        /// <summary>
        /// Turns a waypoint route into directed links. Entries 0, 1 and the last two are not
        /// linked; instead the chain starts at previous[0] and ends at previous[1]. With six
        /// waypoints this gives previous[0]→path[2], path[2]→path[3] and path[3]→previous[1]. With
        /// fewer than five, the result is only the previous[0]→previous[1] link, or no link when
        /// they are not directly linked.
        /// </summary>
        private List<WaypointLink> ToLinkList(List<IWaypoint> path, IWaypoint[] previous)
        {
            if (path.Count < 5)
            {
                WaypointLink first = previous[0].GetDirectedLink(previous[1]);
                if (first == null)
                {
                    return new List<WaypointLink>();
                }
                return new List<WaypointLink>() {first};
            }
            IWaypoint previousWayPoint = previous[0];
            List<WaypointLink> res = new List<WaypointLink>();
            // Pairs with no directed link are skipped, but the walk still advances, so the next
            // link starts from the skipped waypoint.
            for (int i = 2; i < path.Count - 2; i++)
            {
                WaypointLink link = previousWayPoint.GetDirectedLink(path[i]);
                if (link != null)
                {
                    res.Add(link);
                }
                previousWayPoint = path[i];
            }
            WaypointLink last = previousWayPoint.GetDirectedLink(previous[1]);
            if (last != null)
            {
                res.Add(last);
            }
            return res;
        }

        private float GetPathLength(List<WaypointLink> path)
        {
            float len = 0;
            foreach (WaypointLink link in path)
            {
                len += link.DirectLinkLength;
            }
            return len;
        }

        /// <summary>
        /// Converts a point's straight-line distance from the link start into a distance along the
        /// link. It scales by DirectLinkLength over the chord length. For a link of length 20 with
        /// a 10-unit chord, a point 5 units from First gives 10.
        /// </summary>
        private float GetLengthOnLink(WaypointLink link, Vector3 projection)
        {
            return link.DirectLinkLength *
                   (projection - link.First.Position).magnitude / (link.Second.Position - link.First.Position).magnitude;
        }

        /// <summary>
        /// Sizes the caches one larger than the waypoint count, so a waypoint's Num, used directly
        /// as an index, can run up to that count. Each array holds WaypointCount squared entries
        /// per layer.
        /// </summary>
        private void InitializeArrays()
        {
            WaypointCount = GameEngine.Instance.LocationStaticRoot.NavigationWaypointsRoot.GetWaypoints().Length + 1;
            _meshes = new IWaypointLinkMesh[2, WaypointCount, WaypointCount];
            _cityMeshes = new IWaypointLinkMesh[WaypointCount, WaypointCount];
            _linkApproximations = new WaypointLinkApproximation[WaypointCount, WaypointCount];
        }

        /// <summary>
        /// Builds the link's data lazily on the first request for this path type. That means the
        /// map mesh for the type, a fresh city arrow mesh shared by both types, and the polyline
        /// approximation used by CheckDistanceToPath, which is built only once per link.
        /// </summary>
        private IWaypointLinkMesh GetCachedMesh(WaypointLink link, NavigationPathType pathType)
        {
            if (_meshes[(int)pathType, link.First.Num, link.Second.Num] == null)
            {
                WaypointLinkMesh mesh = new WaypointLinkMesh(link, float.MaxValue);
                mesh.CaclulateMesh();
                _meshes[(int)pathType, link.First.Num, link.Second.Num] = mesh;

                _cityMeshes[link.First.Num, link.Second.Num] =
                    new WaypointArrowLinkMesh(link, float.MaxValue);
                _cityMeshes[link.First.Num, link.Second.Num].CaclulateMesh();
                _cityMeshes[link.First.Num, link.Second.Num].FillLength();

                if (_linkApproximations[link.First.Num, link.Second.Num] == null)
                {
                    _linkApproximations[link.First.Num, link.Second.Num] =
                        new WaypointLinkApproximation(link, MinApproximationStep, IsLinePrecisionFactor);
                    _linkApproximations[link.First.Num, link.Second.Num].Calculate();
                }
            }
            return _meshes[(int)pathType, link.First.Num, link.Second.Num];
        }

        /// <summary>
        /// Walks from the player along the links to the point DistanceToTarget ahead. The walk
        /// starts at minus the player's offset on the first link. For example, with the player 5
        /// into a 12-unit link followed by a 20-unit link, the first link ends at 7, so the point
        /// lies (15 − 7)/20 = 0.4 along the second link. The last link is tested against
        /// targetPosition instead of its full length, and the final waypoint is returned when the
        /// route ends sooner.
        /// </summary>
        private Vector3 UpdatePlayerTarget(List<WaypointLink> path, float playerPosition, float targetPosition, Vector3 target)
        {
            float curPos = -playerPosition;
            for (int i = 0; i < path.Count - 1; i++)
            {
                WaypointLink link = path[i];
                if (curPos + link.DirectLinkLength >= DistanceToTarget)
                {
                    return link.GetPointOnLink((DistanceToTarget - curPos) / link.DirectLinkLength);
                }
                curPos += link.DirectLinkLength;
            }
            if (curPos + targetPosition >= DistanceToTarget)
            {
                WaypointLink link = path.Last();
                return link.GetPointOnLink((DistanceToTarget - curPos) / link.DirectLinkLength);
            }
            return target;
        }

        /// <summary>
        /// Turns the new link list into a PathInfo, keeping the current route where it can. When
        /// the new path is the tail of the old one, the old route is kept and only the player
        /// position moves. A differing route replaces the current one only after it has persisted
        /// past MaximumDifferentPathTime, on a forced update, or when no route is shown.
        /// </summary>
        private PathInfo UpdatePath(List<WaypointLink> path, List<IWaypoint> waypoints)
        {
            if (path == null || path.Count < 2)
            {
                return PathInfo.EmptyPath;
            }

            List<WaypointLink> oldPath = _lastPath.Path;
            // The new path is taken as a tail of the old one only if it fits at this offset, ends
            // on the same link and starts on the old link at the offset. A negative offset
            // short-circuits before any index is read.
            int startIndex = oldPath.Count - path.Count;
            bool newPath = startIndex >= 0 && 
                            path.Last() == oldPath.Last() &&
                            path[0] == oldPath[startIndex];

            // Distances are taken on the first and last links from the projected player and target
            // points, which are waypoints[1] and the second-to-last waypoint.
            float playerPosition = GetLengthOnLink(path[0], waypoints[1].Position);
            float targetPosition = GetLengthOnLink(path.Last(), waypoints[waypoints.Count - 2].Position);

            TargetPosition = UpdatePlayerTarget(path,
                playerPosition,
                targetPosition,
                waypoints.Last().Position);

            DateTime timeNow = DateTime.Now;
            if (newPath)
            {
                // Adds the lengths of the old links already passed, so the player position stays
                // measured from the start of the kept route.
                for (int i = 0; i < startIndex; i++)
                {
                    playerPosition += oldPath[i].DirectLinkLength;
                }
                _differentPathTime = 0;
                _lastUpdateTime = timeNow;
                return new PathInfo(_lastPath.Path, _lastPath.LinkTypes, _lastPath.PathLength,
                    playerPosition, _lastPath.TargetPosition);
            }
            _differentPathTime += (float)(timeNow - _lastUpdateTime).TotalSeconds;
            _lastUpdateTime = timeNow;

            // Debounce: a briefly differing route is ignored and the current one kept until the
            // difference lasts more than 1.5 seconds.
            if (!_forceUpdatePath && _differentPathTime <= MaximumDifferentPathTime && !_lastPath.IsEmpty)
            {
                return _lastPath;
            }

            // When the player is within 2.5 units of the second link's start, the first link is
            // dropped and the player is placed at the start of the route.
            if (Vector3.Distance(waypoints[0].Position, path[1].First.Position) < 2.5f)
            {
                path.RemoveAt(0);
                playerPosition = 0;
            }
            float pathLength = GetPathLength(path);
            // Turns the offset on the last link into a distance from the route start. For example,
            // links of 10, 20 and 30 with the target 12 into the last link give 60 + 12 − 30 = 42.
            targetPosition = pathLength + targetPosition - path.Last().DirectLinkLength;

            // Gives every map mesh its offset along the route. The arrow mesh of the first link
            // hides the part behind the player, and the other arrow meshes are reset to hide
            // nothing, because a cached mesh may have been the first link of an earlier route.
            FillPath(path, NavigationPathType.MainPath);
            (_cityMeshes[path[0].First.Num, path[0].Second.Num] as WaypointArrowLinkMesh).SetIgnoreBeginLength( // Change city
                playerPosition);

            List<LinkNavigationType> linkTypes = new List<LinkNavigationType>() { LinkNavigationType.None };
            for (int i = 1; i < path.Count; i++)
            {
                // Each link after the first gets the navigation type of the move from the previous
                // link; the first link is always None.
                linkTypes.Add(path[i].GetLinkNavigationType(path[i - 1]));
                (_cityMeshes[path[i].First.Num, path[i].Second.Num] as WaypointArrowLinkMesh).SetIgnoreBeginLength(0);
            }

            //draw first part of path?
            bool drawFirstLink = true;
            // Finds the first link with a navigation type and takes a point a little way into it.
            // That point is at most 3 units beyond a 6-unit margin and at most 0.2 of the link: a
            // 20-unit link gives min(3, 14)/20 = 0.15, and a link shorter than 6 gives its start.
            // The first link is drawn only when this point is outside the visible area.
            for (int i = 1; i < linkTypes.Count; i++)
            {
                if (linkTypes[i] != LinkNavigationType.None)
                {
                    float vectorLength = Math.Min(3.0f, Math.Max(0, path[i].DirectLinkLength - 6)) / path[i].DirectLinkLength;
                    Vector3 end = path[i].GetPointOnLink(Mathf.Min(0.2f, vectorLength));
                    drawFirstLink = !GameEngine.Instance.TrafficManager.CheckInsideVisibleArea(end);
                    break;
                }
            }

            PathInfo res = new PathInfo(path, linkTypes, pathLength, playerPosition, targetPosition);
            res.DrawFirstLink = drawFirstLink;
            return res;
        }

        /// <summary>
        /// Tells each link's cached mesh where it starts along the route and the total route
        /// length, so the shader's 0 to 1 values match positions on the whole route.
        /// </summary>
        public void FillPath(List<WaypointLink> path, NavigationPathType pathType)
        {
            float pathLength = GetPathLength(path);
            float curLength = 0;
            for (int i = 0; i < path.Count; i++)
            {
                WaypointLink link = path[i];
                IWaypointLinkMesh mesh = GetCachedMesh(link, pathType);
                mesh.FillLength(curLength, pathLength);
                curLength += path[i].DirectLinkLength;
            }
        }

        /// <summary>
        /// Submits every listed path for rendering this frame, iterating in reverse. Main paths are
        /// skipped while no mission is active. The map mesh of every link is drawn at height 30 − i
        /// on the world map layer, and arrow meshes are drawn in the city slightly above the
        /// ground. Each further list index lowers both by a small step so overlapping paths stay
        /// apart.
        /// </summary>
        private void DrawPath(List<PathInfo> paths)
        {
            // Wrapping the time at 1000 seconds keeps the value passed to the shader small.
            float realtime = Time.realtimeSinceStartup % 1000;
            for (int i = paths.Count - 1; i >= 0; i--)
            {
                PathInfo info = paths[i];

                if(info.PathType == NavigationPathType.MainPath && !FsmHelper.FsmInfo.MissionState.IsActive)
                {
                    continue;
                }
                Material cityMaterial = _cityMaterials[(int)info.PathType];
                Material mapMaterial = _mapMaterials[(int)info.PathType];

                // The city shows each arrow mesh in full, while the map shows only the part
                // between the player and the target.
                cityMaterial.SetFloat(_startID, 0);
                cityMaterial.SetFloat(_endID, 1);
                cityMaterial.SetFloat(_pathLengthID, info.PathLength);
                cityMaterial.SetFloat(_realtimeID, realtime);

                mapMaterial.SetFloat(_startID, info.PlayerPositionNormalized);
                mapMaterial.SetFloat(_endID, info.TargetPositionNormalized);
                mapMaterial.SetFloat(_pathLengthID, info.PathLength);
                mapMaterial.SetFloat(_realtimeID, realtime);

                float curLength = 0;
                for (int j = 0; j < info.Path.Count; j++)
                {
                    WaypointLink link = info.Path[j];
                    IWaypointLinkMesh mesh = _meshes[(int)info.PathType, link.First.Num, link.Second.Num];
                    mesh.UpdateMesh();
                    // The && binds first: an arrow is drawn for a main-path turn link, or for the
                    // first link when DrawFirstLink is set. It is drawn only if the link ends past
                    // the player and starts at least 5 units before the target.
                    bool drawArrow = info.PathType == NavigationPathType.MainPath &&
                                     info.LinkTypes[j] != LinkNavigationType.None ||
                                     (j == 0 && info.DrawFirstLink);
                    drawArrow = drawArrow && curLength + link.DirectLinkLength > info.PlayerPosition;
                    drawArrow = drawArrow && curLength + 5 < info.TargetPosition;
                    if (drawArrow)
                    {
                        IWaypointLinkMesh cmesh = _cityMeshes[link.First.Num, link.Second.Num];
                        cmesh.UpdateMesh();
                        Graphics.DrawMesh(cmesh.Mesh, Vector3.up * ( 0.05f - i * 0.001f), Quaternion.identity, cityMaterial, DefaultLayer); // draw city
                    }
                    curLength += link.DirectLinkLength;
                    Graphics.DrawMesh(mesh.Mesh, Vector3.up * (30 - i), Quaternion.identity, mapMaterial, WorldMapLayer);
                }

                // Mission paths get their map strip ended one path width before the target, and a
                // circle is drawn at the last link's end waypoint.
                if (info.PathType != NavigationPathType.MainPath && info.Path.Count > 0)
                {
                    mapMaterial.SetFloat(_endID, info.TargetPositionNormalized - _mapPathWidth / info.PathLength);
                    Vector3 circle = info.Path[info.Path.Count - 1].Second.Position;
                    Graphics.DrawMesh(_circleMesh, circle + Vector3.up * (30 - i),
                        Quaternion.identity, CircleMaterial, WorldMapLayer);
                }
            }
        }

        /// <summary>
        /// FindWay also fills previousPoint, which ToLinkList needs as the start and end of the
        /// link chain. A null route gives the empty path.
        /// </summary>
        public PathInfo CalculatePath(INavigationSystem navigationSystem)
        {
            List<IWaypoint> waypoints = navigationSystem.FindWay(out previousPoint);
            if (waypoints == null)
            {
                return PathInfo.EmptyPath;
            }
            List<WaypointLink> linkPath = ToLinkList(waypoints, previousPoint);
            return UpdatePath(linkPath, waypoints);
        }

        /// <summary>
        /// Starts a new route computation unless one is pending or the player is still near the
        /// current route. Being near also updates the player position on that route. The
        /// nearest-link cache is reset because the new route's link indices differ.
        /// </summary>
        private void UpdatePathAsync()
        {
            if (_updating)
            {
                return;
            }
            if (CheckDistanceToPath(_lastPath))
            {
                return;
            }
            _updating = true;
            previousPoint = null;
            _lengthToNearestLink = _nearestLinkIndex = 0;

            // The navigation target is set to the nearest of the city's possible targets before
            // FindWay runs.
            INavigationSystem navigationSystem = GameEngine.Instance.NavigationSystem;
            NavigationSystem.SetNearestTarget(PlayerManager.Instance.Player.City.PossibleNavigationTargets);
            // The route is found and applied on the main thread, where the cached meshes,
            // _lastPath and _drawList are read.
            _calculatePath = Observable.Start(() => { return CalculatePath(navigationSystem); }, Scheduler.MainThread)
                .ObserveOnMainThread()
                .Subscribe(pathInfo =>
                {
                    // The result replaces the current route and the draw list. The completion and
                    // error callbacks clear _updating so the next Update can start again.
                    _lastPath = pathInfo;
                    UpdateDrawListPath();
                }, ex => { TorralioLogger.Exception("UpdatePathAsync: ", ex); _updating = false; }, () => { _updating = false; });
        }

        private IWaypointLinkMesh[,,] _meshes;
        private IWaypointLinkMesh[,] _cityMeshes;
        private WaypointLinkApproximation[,] _linkApproximations;

        /// <summary>
        /// Sampling step passed to WaypointLinkApproximation when a link's polyline is built for
        /// distance checks.
        /// </summary>
        private const float MinApproximationStep = 0.25f;
        private const float IsLinePrecisionFactor = 0.1f;
        /// <summary>
        /// Distance from the route beyond which the player counts as off the route and a
        /// recalculation starts.
        /// </summary>
        private const float MaxDistanceToPath = 12f;

        private int WaypointCount;

        /// <summary>
        /// Index of the link found nearest to the player on the last check. _lengthToNearestLink is
        /// its distance from the route start.
        /// </summary>
        private int _nearestLinkIndex;
        private float _lengthToNearestLink;

        /// <summary>
        /// Finds the point on the route nearest the player's vehicle. It returns true and moves
        /// PlayerPosition there when that point is within MaxDistanceToPath, and false for a null
        /// or empty route or when the player is farther away. Pass k = −1 tests the previously
        /// nearest link first with its stored offset, so a small minimum is found early. The loop
        /// then walks every other link in order, adding the skipped link's length to keep the
        /// offsets correct.
        /// </summary>
        private bool CheckDistanceToPath(PathInfo path)
        {
            if (path == null || path.IsEmpty)
            {
                return false;
            }
            float minDistance = float.MaxValue;
            float minDistancePlayerPosition = 0;
            float curLength = 0;
            Vector3 playerPosition = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Position.ToVector3();
            int reallinkIndex = _nearestLinkIndex;
            for (int k = -1;
                k < path.Path.Count;
                k++)
            {
                if (_nearestLinkIndex == k)
                {
                    curLength += path.Path[k].DirectLinkLength;
                    continue;
                }
                int i = k;
                if (k == -1)
                {
                    curLength = _lengthToNearestLink;
                    i = _nearestLinkIndex;
                }
                WaypointLink link = path.Path[i];
                Vector3 linkProjection = Math3d.ProjectPointOnLineSegment(link.First.Position, link.Second.Position,
                    playerPosition);
                // The straight segment's distance is only a quick filter. The closest point is
                // then refined on the link's approximated polyline, adding the polyline lengths so
                // the position follows the curve.
                if (Vector3.Distance(playerPosition, linkProjection) < minDistance)
                {
                    List<Vector3> linkPoints = _linkApproximations[link.First.Num, link.Second.Num].Points;
                    List<float> linkLengths = _linkApproximations[link.First.Num, link.Second.Num].Lengths;

                    for (int j = 1; j < linkPoints.Count; j++)
                    {
                        linkProjection = Math3d.ProjectPointOnLineSegment(linkPoints[j - 1], linkPoints[j],
                            playerPosition);
                        float curDistance = Vector3.Distance(playerPosition, linkProjection);
                        if (curDistance < minDistance)
                        {
                            minDistance = curDistance;
                            minDistancePlayerPosition = curLength + linkLengths[j - 1] +
                                                        Vector3.Distance(linkPoints[j - 1], linkProjection);
                            reallinkIndex = i;
                            _lengthToNearestLink = curLength;
                        }
                    }
                }
                curLength += link.DirectLinkLength;
                // After the cached-link pass the running length restarts at the route start for
                // the ordered walk.
                if (k == -1)
                {
                    curLength = 0;
                }
            }
            _nearestLinkIndex = reallinkIndex;
            if (minDistance < MaxDistanceToPath)
            {
                path.PlayerPosition = minDistancePlayerPosition;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drawing happens before the in-game checks, so the current draw list is still submitted
        /// when no navigation system exists. The caches are created on the first in-game frame,
        /// because the waypoint count comes from the loaded location.
        /// </summary>
        private void Update()
        {
            if (HelperFunctions.IsDebugMode && Input.GetKeyDown(KeyCode.T))
            {
                // In debug mode, T logs the approximate cache memory in bytes and in megabytes.
                long size = Size();
                TorralioLogger.Error("usage " + size + " " + size / 1024 / 1024);
            }
            DrawPath(_drawList);

            if (!GameInfo.IsInGame || GameEngine.Instance.NavigationSystem == null)
            {
                return;
            }

            if (_meshes == null)
            {
                InitializeArrays();
            }
            UpdatePathAsync();

        }

        /// <summary>
        /// Estimates the cache memory in bytes. The four N×N reference layers across the three
        /// arrays are counted at 4 bytes per entry, and the Size of every object built is added.
        /// </summary>
        public long Size()
        {
            long size = 0;
            size += 4 * WaypointCount * WaypointCount * 4;
            for (int i = 0; i < WaypointCount; i++)
            {
                for (int j = 0; j < WaypointCount; j++)
                {
                    if (_cityMeshes[i, j] != null)
                    {
                        size += _cityMeshes[i, j].Size();
                    }
                    if (_meshes[0, i, j] != null)
                    {
                        size += _meshes[0, i, j].Size();
                    }
                    if (_meshes[1, i, j] != null)
                    {
                        size += _meshes[1, i, j].Size();
                    }
                    if (_linkApproximations[i, j] != null)
                    {
                        size += _linkApproximations[i, j].Size();
                    }
                }
            }

            return size + 24;
        }
    }
}
