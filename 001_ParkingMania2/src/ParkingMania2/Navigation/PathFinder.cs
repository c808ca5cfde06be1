/*
 * Matches world positions to links of the waypoint graph and builds routes between them.
 * InitHelper must run first: it builds the WaypointHelper shortest-path tables and a KD-tree over
 * XZ positions, then warms the Dijkstra rows on a background observable. Position lookups go
 * through GetNearestWaypoints, which scores every link near a point by perpendicular distance,
 * heading and graph distance to a target. FindPath then orients the two chosen links and joins
 * start, its projection, the graph path, the finish projection and finish into one list. Edge
 * weight edits are stacked so they can be reverted, and each edit clears and rewarms the tables,
 * while the player's current link and projection are kept as shared state that later distance and
 * reachability checks read.
 */
using System;
using System.Linq;
using ParkingMania2.Algorithms;
using ParkingMania2.Algorithms.KDTree;
using ParkingMania2.Waypoints;
using UnityEngine;
using System.Collections.Generic;
using ParkingMania2.Geometry;

namespace ParkingMania2.Navigation
{
    public class PathFinder : MonoBehaviour
    {
        /// <summary>
        /// число ближайших путевых точек, просматриваемых при поиске
        /// </summary>
        [SerializeField]
        private int MaxNearestWaypoint = 20;

        /// <summary>
        /// расстояние до внутреннего слота по X и Z
        /// </summary>
        [SerializeField]
        private float CourtyardDistanceLimit = 7.5f;

        /// <summary>
        /// шаг угла при расчете углового штрафа
        /// </summary>
        [SerializeField]
        private float AngleStep = 45f;

        /// <summary>
        /// геометрический вес при подсчете кратчайшего пути
        /// </summary>
        [SerializeField]
        private float GeometricWeight = 1f;

        /// <summary>
        /// весовой коэффициент для угла при расчете кратчайшего пути
        /// </summary>
        [SerializeField]
        private float AngularWeight = 0.5f;

        /// <summary>
        /// вес кратчайшего пути до цели
        /// </summary>
        [SerializeField]
        private float ShortestPathWeight = 1f;

        /// <summary>
        /// расстояние до линка, при котором он доступен игроку без проверки достижимости
        /// </summary>
        [SerializeField]
        private float NearestDistanceForLink = 2f;

        /// <summary>
        /// Upper bound for CanReachLink, compared against Dijkstra distances, so it is in the same
        /// units as edge weights; it stays 0 unless set in the inspector.
        /// </summary>
        [SerializeField]
        private int MaxWaypointBetweenLinks;

        /// <summary>
        /// Waypoints from the root; the helper indexes its tables by each waypoint's Num, and
        /// waypoint 0 is the fixed target used when warming every row.
        /// </summary>
        private Waypoint[] _waypoints;
        private List<WaypointLink> _links;
        /// <summary>
        /// список сохраненных  модификаций с графом
        /// </summary>
        private List<Edge> _modificationHistory = new List<Edge>();
        /// <summary>
        /// рассчитывает кратчайший путь до любой путевой точки
        /// </summary>
        private WaypointHelper _helper;
        /// <summary>
        /// Scratch buffer of candidate links for GetNearestWaypoints; only the first _foundCount
        /// entries are valid after a call, and each call overwrites them.
        /// </summary>
        private FindResult[] _results = new FindResult[100];
        private WaypointXZTree _waypointTree;

        /// <summary>
        /// Written by UpdateLocation, FindPathBetweenParkings and FindPathFromPlayer; while it is
        /// null, GetPlayerDistance returns infinity and every link counts as reachable.
        /// </summary>
        [NonSerialized]public WaypointLink CurrentPlayerLink;
        [NonSerialized]public Vector3 PlayerProjectionOnLink;
    
        /// <summary>
        /// Keyed by the exact query position and never emptied; the lookup behind it passes no
        /// direction and no target, so its result is purely geometric and does not change after
        /// edge weight edits.
        /// </summary>
        private Dictionary<Vector3, FindResult> _cachedNearestWaypoints = new Dictionary<Vector3, FindResult>();
        /// <summary>
        /// Result and boundary pair of the last successful FindPath, returned again when a new
        /// lookup leaves startTo or finishFrom null; both are null before the first success.
        /// </summary>
        private List<IWaypoint> last;
        private IWaypoint[] lastPrevious;

        /// <summary>
        /// One reusable wrapper per name for start, finish and their projections; each FindPath
        /// moves these same objects, so lists returned earlier see the new positions.
        /// </summary>
        private Dictionary<string, IWaypoint> _temporaryWP = new Dictionary<string, IWaypoint>();

        private int _foundCount = 0;
        private IWaypoint startWaypoint;

        /// <summary>
        /// Loads waypoints and links, builds the adjacency graph and the spatial tree, then starts
        /// the background warm-up whose rows later GetDistance calls reuse.
        /// </summary>
        public void InitHelper(WaypointsRoot waypointsRoot)
        {
            _waypoints = waypointsRoot.GetWaypoints();
            _links = waypointsRoot.Links;
            _helper = new WaypointHelper();
            _helper.Initialize(_waypoints, _links);
            _waypointTree = WaypointXZTree.BuildFromWaypoints(_waypoints);
            UniRx.Observable.Start(CalculatePathAsync);
        }

        /// <summary>
        /// Asking each waypoint for its distance to waypoint 0 forces a Dijkstra run from every
        /// source and so fills the whole distance table; the chosen target does not matter.
        /// </summary>
        private void CalculatePathAsync()
        {
            for (var i = 0; i < _waypoints.Length; i++)
            {
                _helper.GetDistance(_waypoints[i],_waypoints[0]);
            }
        }

        public bool CanRevertLastModification { get { return _modificationHistory.Count > 0; } }

        /// <summary>
        /// Saves the edge being replaced, which is the lightest existing startNum→endNum edge or an
        /// infinite placeholder if there is none, then puts in the new weight; cached rows are
        /// cleared and rewarmed because any shortest path may change.
        /// </summary>
        public void SetWeight(int startNum, int endNum, float weight)
        {
            _modificationHistory.Add(_helper.GetEdge(startNum,endNum));
            _helper.ReplaceEdge(new Edge(startNum, endNum, weight));
            _helper.ClearCalculated();
            UniRx.Observable.Start(CalculatePathAsync);
        }

        public void RevertLastModification()
        {
            if (!CanRevertLastModification)
            {
                return;
            }
            // A saved infinite placeholder comes back as an infinite edge, which Dijkstra can
            // never relax through, so the pair is effectively unlinked again.
            _helper.ReplaceEdge(_modificationHistory.Last());
            _modificationHistory.RemoveAt(_modificationHistory.Count - 1);
            _helper.ClearCalculated();
            UniRx.Observable.Start(CalculatePathAsync);
        }

        public void ResetAllModifications()
        {
            if (!CanRevertLastModification)
            {
                return;
            }
            // Restoring newest first means an edge edited several times ends with its earliest
            // saved value, the one present before any edit.
            for (var i = _modificationHistory.Count - 1; i >= 0; i--)
            {
                _helper.ReplaceEdge(_modificationHistory[i]);
            }
            _modificationHistory.Clear();
            _helper.ClearCalculated();
            UniRx.Observable.Start(CalculatePathAsync);
        }

        /// <summary>
        /// Matches the player to a link using the heading; with ingoreLastPosition false only links
        /// near the player or reachable from the current link are accepted, and the stored link and
        /// projection stay unchanged when no pair is found.
        /// </summary>
        public void UpdateLocation(Vector3 playerPosition, Quaternion playerDirection, bool ingoreLastPosition = false)
        {
            IWaypoint from, to;
            Vector3 middle;
            GetNearestWaypoints(out from, out to, out middle, playerPosition, playerDirection * Vector3.forward, !ingoreLastPosition);
            if (from != null && to != null)
            {
                CurrentPlayerLink = from.GetLink(to);
                PlayerProjectionOnLink = middle;
            }

        }
        /// <summary>
        /// Определить до цели расстояние по кратчайшему пути, двигаясь из текущей точки игрока 
        /// </summary>
        /// <param name="playerPosition">Где игрок</param>
        /// <param name="target">Цель</param>
        public float GetPlayerDistance(Vector3 playerPosition, Vector3 target)
        {
            IWaypoint from, to;
            Vector3 projection;
            // The target is snapped with a 3 unit XZ radius: near a link end, from and to both
            // become that end and the projection is its position, so the along-link leg below
            // becomes 0.
            GetNearestWaypointsWithCache(out from, out to, out projection, target, 3);

            var firstDistance = GetPlayerDistance(playerPosition, from);
            var secondDistance = GetPlayerDistance(playerPosition, to);

            // Enters the target's link from whichever end the player reaches more cheaply, then
            // adds the walk along the link to the projection and off to the target; ends at 40 and
            // 55 pick the first, and with 4 to the projection and 2 to the target the result is
            // 46.
            if (firstDistance <= secondDistance)
            {
                return firstDistance + Vector3.Distance(from.Position,projection) + Vector3.Distance(projection, target);
            }
            else
            {
                return secondDistance + Vector3.Distance(to.Position, projection) + Vector3.Distance(projection, target);
            }
        }

        /// <summary>
        /// Player's share of a route: a graph distance from one end of the current link plus the
        /// straight legs player→projection→that end; Second is tested first, so a tie picks Second.
        /// </summary>
        public float GetPlayerDistance(Vector3 playerPosition, IWaypoint target)
        {
            if (CurrentPlayerLink == null)
            {
                return float.PositiveInfinity;
            }
            var firstDist = _helper.GetDistance(CurrentPlayerLink.Second, target);
            var secondDist = _helper.GetDistance(CurrentPlayerLink.First, target);
            if (firstDist <= secondDist)
            {
                return firstDist + Vector3.Distance(playerPosition, PlayerProjectionOnLink) + Vector3.Distance(PlayerProjectionOnLink, CurrentPlayerLink.Second.Position);
            }
            else
            {
                return secondDist + Vector3.Distance(playerPosition, PlayerProjectionOnLink) + Vector3.Distance(PlayerProjectionOnLink, CurrentPlayerLink.First.Position);
            }
        }

        /// <summary>
        /// Both positions are snapped through the cache with no heading; the current link falls
        /// back to startFrom's first link when GetLink finds none between the two ends.
        /// </summary>
        public List<IWaypoint> FindPathBetweenParkings(Vector3 start, Vector3 finish, out IWaypoint[] previousWP)
        {
            IWaypoint startFrom, startTo, finishFrom, finishTo;
            Vector3 startNormal, finishNormal;
            GetNearestWaypointsWithCache(out startFrom, out startTo, out startNormal, start);
            GetNearestWaypointsWithCache(out finishFrom, out finishTo, out finishNormal, finish);
            if (startFrom != null)
            {
                CurrentPlayerLink = startFrom.GetLink(startTo) ?? startFrom.Links[0];
                PlayerProjectionOnLink = startNormal;
            }
            return FindPath(startFrom, startTo, finishFrom, finishTo, start, startNormal, finish, finishNormal, out previousWP);
        }
        public List<IWaypoint> FindPathFromPlayer(Vector3 start, Vector3 finish, Quaternion startDirection, out IWaypoint[] previousWP)
        {
            //prepare
            IWaypoint startFrom, startTo, finishFrom, finishTo;
            Vector3 startNormal, finishNormal;
            // The finish is resolved first so its from end can steer the start lookup toward links
            // that can still reach it; the start uses the heading and the player reachability
            // filter.
            GetNearestWaypointsWithCache(out finishFrom, out finishTo, out finishNormal, finish);
            GetNearestWaypoints(out startFrom, out startTo, out startNormal, start, startDirection * Vector3.forward, true, finishFrom);
            if (startFrom != null)
            {
                CurrentPlayerLink = startFrom.GetLink(startTo);
                PlayerProjectionOnLink = startNormal;
            }
            return FindPath(startFrom, startTo, finishFrom, finishTo, start, startNormal, finish, finishNormal, out previousWP);
        }

        /// <summary>
        /// Same route building as FindPathFromPlayer, but the finish lookup bypasses the cache and
        /// the player's link is left unchanged.
        /// </summary>
        public List<IWaypoint> FindPath(Vector3 start, Vector3 finish, Quaternion startDirection, out IWaypoint[] previousWP)
        {
            //prepare
            IWaypoint startFrom, startTo, finishFrom, finishTo;
            Vector3 startNormal, finishNormal;
            GetNearestWaypoints(out finishFrom, out finishTo, out finishNormal, finish, Vector3.zero);
            GetNearestWaypoints(out startFrom, out startTo, out startNormal, start, startDirection * Vector3.forward, true, finishFrom);
            return FindPath(startFrom, startTo, finishFrom, finishTo, start, startNormal, finish, finishNormal, out previousWP);
        }

        /// <summary>
        /// Найти кратчайший путь между точками
        /// </summary>
        /// <param name="startFrom">Стартовая точка сторона (start, startFrom, startTo)</param>
        /// <param name="startTo">Стартовая точка сторона (startFrom, start, startTo)</param>
        /// <param name="finishFrom">Конечная точка сторона (finish, finishFrom, finishTo)</param>
        /// <param name="finishTo">Конечная точка сторона (finishFrom, finish, finishTo)</param>
        /// <param name="start">Старт</param>
        /// <param name="startNormal">Проекция старта на отрезке (startFrom, startTo)</param>
        /// <param name="finish">Финиш</param>
        /// <param name="finishNormal">Проекция финиша на отрезке (finishFrom, finishTo)</param>
        public List<IWaypoint> FindPath(IWaypoint startFrom, IWaypoint startTo, IWaypoint finishFrom, IWaypoint finishTo,
            Vector3 start, Vector3 startNormal,
            Vector3 finish, Vector3 finishNormal, out IWaypoint[] previousWP)
        {
            // Without a start exit or a finish entry there is nothing to route, so the previous
            // answer is repeated.
            if (startTo == null || finishFrom == null)
            {
                previousWP = lastPrevious;
                return last;
            }
            
            var startWP = GetTemporaryWP("startWP", start);
            var finishWP = GetTemporaryWP("finishWP", finish);
            var startNormalWP = GetTemporaryWP("normalSWP", startNormal);
            var finishNormalWP = GetTemporaryWP("normalFWP", finishNormal);

            // Orientation must be settled first because BuildAnswer routes from startTo to
            // finishFrom and the boundary pair records startFrom and finishTo.
            NormalizeBoundaryWaypoints(ref startFrom, ref startTo, ref finishFrom, ref finishTo);

            lastPrevious = previousWP = BuildPreviousWaypoints(startFrom, finishTo);
            return BuildAnswer(startFrom, startTo, finishFrom, finishTo, startWP, startNormalWP, finishWP, finishNormalWP);
        }

        /// <summary>
        /// нормализация граничных точек
        /// </summary>
        public void NormalizeBoundaryWaypoints(ref IWaypoint startFrom, ref IWaypoint startTo, ref IWaypoint finishFrom, ref IWaypoint finishTo)
        {
            //normalize boundary waypoints
            if (finishTo.GetLink(finishFrom) != null && _helper.GetDistance(startTo, finishTo) < _helper.GetDistance(startTo, finishFrom))
            {
                // finishFrom becomes the end of the finish link that startTo reaches more cheaply,
                // so the route enters the link there; done only when the reversed link exists.
                Swap(ref finishFrom, ref finishTo);
            }
            // startTo becomes the end that reaches finishTo more cheaply, again only if the link
            // can be used the other way; this test reads finishTo, so it must follow the finish
            // swap.
            if (startTo.GetLink(startFrom) != null && _helper.GetDistance(startTo, finishTo) > _helper.GetDistance(startFrom, finishTo))
            {
                Swap(ref startFrom, ref startTo);
            }
        }
        /// <summary>
        /// соединение концов найденных путей
        /// </summary>
        public IWaypoint[] BuildPreviousWaypoints(IWaypoint startFrom, IWaypoint finishTo)
        {
            // Records the ends of both links that the route does not pass through, and keeps them
            // for repeated answers.
            return lastPrevious = new[] {startFrom, finishTo};
        }

        /// <summary>
        /// соединение концов найденных путей
        /// </summary>
        public List<IWaypoint> BuildAnswer(IWaypoint startFrom, IWaypoint startTo, IWaypoint finishFrom, IWaypoint finishTo,
            IWaypoint startWP,  IWaypoint startNormalWP, IWaypoint finishWP, IWaypoint finishNormalWP)
        {
            var waypoints = new List<IWaypoint>();
            //set start and finish
            waypoints.Add(startWP);
            waypoints.Add(startNormalWP);
            // The graph leg is skipped when start and finish lie on the same link in either
            // orientation; the route is then only the two points and their projections.
            if (!startFrom.Equals(finishFrom) || !startTo.Equals(finishTo))
            {
                if (!startFrom.Equals(finishTo) || !startTo.Equals(finishFrom))
                {
                    // GetShortestPath includes both startTo and finishFrom, so the list reads
                    // start, its projection, startTo…finishFrom, the finish projection, finish.
                    waypoints.AddRange(_helper.GetShortestPath(startTo,finishFrom));
                }
            }
            waypoints.Add(finishNormalWP);
            waypoints.Add(finishWP);
            return last = waypoints;
        }

        /// <summary>
        /// hitRadius only matters on the first call for a given point; later calls return the
        /// cached result whatever radius they pass.
        /// </summary>
        public void GetNearestWaypointsWithCache(out IWaypoint from, out IWaypoint to, out Vector3 middle,
            Vector3 point, float hitRadius = 3f)
        {
            if (!_cachedNearestWaypoints.ContainsKey(point))
            {
                FindResult result = default(FindResult);
                GetNearestWaypoints(out result.from, out result.to, out result.middle, point, Vector3.zero);
                // Within hitRadius on XZ of a link end, the link collapses to that single
                // waypoint, checking from first; a point 2 units from from and 1 from to still
                // picks from.
                if (result.from != null && Math3d.XZDistance(result.from.Position, point) < hitRadius)
                {
                    result.to = result.from;
                    result.middle = result.from.Position;
                }
                else if (result.to != null && Math3d.XZDistance(result.to.Position, point) < hitRadius)
                {
                    result.from = result.to;
                    result.middle = result.to.Position;
                }

                _cachedNearestWaypoints[point] = result;
            }
            var find = _cachedNearestWaypoints[point];
            from = find.from;
            to = find.to;
            middle = find.middle;
        }

        /// <summary>
        /// путевая точка принадлежит текущему линку игрока
        /// </summary>
        public bool OnCurrentLink(Waypoint waypoint)
        {
            // A null current link matches every waypoint, so the courtyard shortcut is not blocked
            // before the player has been placed.
            return CurrentPlayerLink == null || waypoint.Equals(CurrentPlayerLink.First) || waypoint.Equals(CurrentPlayerLink.Second);
        }

        /// <summary>
        /// можно ли добраться на этот линк
        /// </summary>
        private bool CanReachLink(WaypointLink link)
        {
            if (CurrentPlayerLink == null)
            {
                return true;
            }
            // Cheapest graph distance from either end of the player's link to either end of the
            // candidate, from four lookups whose Dijkstra rows are computed once per source.
            var distFirstFirst = Mathf.Min(_helper.GetDistance(CurrentPlayerLink.First, link.First),
                _helper.GetDistance(CurrentPlayerLink.Second, link.First));
            var distSecondSecond = Mathf.Min(_helper.GetDistance(CurrentPlayerLink.First, link.Second),
                _helper.GetDistance(CurrentPlayerLink.Second, link.Second));
            return Mathf.Min(distFirstFirst, distSecondSecond) <= MaxWaypointBetweenLinks;
        }

        /// <summary>
        ///Поиск ближайших путевых точек (KDTree)
        /// </summary>
        /// <param name="from">начало линка (линк от путевой точки "from" до "to")</param>
        /// <param name="to">конец линка (линк от путевой точки "from" до "to")</param>
        /// <param name="middle">точка на линке, перпендикуляр между линком и точкой point</param>
        /// <param name="point">координаты искомой точки</param>
        /// <param name="direction">направление пути</param>
        /// <param name="isPlayer">учитывать достижимость линка от текущего линка игрока</param>
        /// <param name="targetWaypoint">путевая точка назначения</param>
        public void GetNearestWaypoints(out IWaypoint from, out IWaypoint to, out Vector3 middle,
            Vector3 point, Vector3 direction, bool isPlayer = false, IWaypoint targetWaypoint = null)
        {
            from = to = null;
            middle = point;
            // The tree yields up to MaxNearestWaypoint waypoints near the point, and each of their
            // links becomes a candidate segment wp→next.
            var neighbours = _waypointTree.NearestNeighbors(point, MaxNearestWaypoint);
            var minCourtyard = float.PositiveInfinity;
            var minDistanceToTarget = float.PositiveInfinity;
            var minAngle = float.PositiveInfinity;
            Waypoint firstWP = null;
            Waypoint nearestCourtyardWaypoint = null;
            _foundCount = 0;
            while (neighbours.MoveNext())
            {
                var wp = neighbours.Current;
                var p = wp.Position;
                foreach (var link in wp.Links)
                {
                    var next = link.GetNext(wp);
                    var np = next.Position;
                    // With no target this term is 0; a next waypoint that cannot reach the target
                    // at all is dropped.
                    var distanceTarget = targetWaypoint == null ? 0 : _helper.GetDistance(next,targetWaypoint);
                    if (float.IsPositiveInfinity(distanceTarget))
                    {
                        continue;
                    }
                    // The candidate's distance is measured horizontally from the point to the
                    // nearest point of the segment.
                    var m = GetNearestPointOnSegment(p, np, point);
                    var delta = point - m;
                    delta.y = 0;
                    _results[_foundCount].distance = delta.magnitude;
                    // Player lookups keep only links within NearestDistanceForLink or reachable
                    // from the current link, so the match does not jump onto a road that cannot be
                    // reached; other lookups keep every candidate.
                    if (!isPlayer || _results[_foundCount].distance <= NearestDistanceForLink || CanReachLink(link))
                    {    
                        _results[_foundCount].from = wp;
                        _results[_foundCount].to = next;
                        _results[_foundCount].middle = m;
                        _results[_foundCount].angle = GetAngle(next.Position - wp.Position, direction);
                        _results[_foundCount].distanceToTarget = distanceTarget;
                        minCourtyard = Mathf.Min(minCourtyard, _results[_foundCount].distance);
                        minDistanceToTarget = Mathf.Min(minDistanceToTarget, _results[_foundCount].distanceToTarget);
                        minAngle = Mathf.Min(minAngle, _results[_foundCount].angle);
                        _foundCount++;
                    }
                }
                // Remembers the first courtyard waypoint in neighbour order, and the first
                // neighbour overall for the fallback.
                if (nearestCourtyardWaypoint == null && wp.LayoutType == LayoutType.Courtyart)
                {
                    nearestCourtyardWaypoint = wp;
                }
                if (firstWP == null)
                {
                    firstWP = wp;
                }
            }
            // Taken when every accepted candidate is farther than CourtyardDistanceLimit,
            // including when none was accepted and minCourtyard stays infinite; from and to are
            // still null here, so the courtyard method never takes its early returns from this
            // call.
            if (nearestCourtyardWaypoint != null && minCourtyard > CourtyardDistanceLimit && (!isPlayer || OnCurrentLink(nearestCourtyardWaypoint)))
            {
                GetNearestCourtyartWaypoint(ref from, ref to, ref middle, point, direction, nearestCourtyardWaypoint);
                return;
            }

            var minSum = float.PositiveInfinity;
            for (var i = 0; i < _foundCount; i++)
            {
                var r = _results[i];
                var distanceScore = r.distance;
                // The penalty grows with the square of how many AngleSteps a candidate turns
                // beyond the best one: angles 10 and 100 with step 45 and weight 0.5 give the
                // second (90/45)² × 0.5 = 2; a zero direction makes Vector3.Angle return 0
                // everywhere and removes this term.
                var tmpScore = (r.angle - minAngle)/AngleStep;
                var angleScore = tmpScore*tmpScore;
                var shortestPathScore = 0f;
                // Relative excess over the best target distance: 30 against a minimum of 20 scores
                // 0.5; skipped when the minimum is 0, as happens with no target.
                if (minDistanceToTarget > 1e-9)
                {
                    shortestPathScore = r.distanceToTarget/minDistanceToTarget;
                    shortestPathScore--; //равные вклады
                }
                var sum = GeometricWeight*distanceScore + AngularWeight*angleScore + ShortestPathWeight*shortestPathScore;
                if (sum < minSum)
                {
                    minSum = sum;
                    from = r.from;
                    to = r.to;
                    middle = r.middle;
                }
            }
            // No candidate survived, so the first neighbour and its first connected waypoint are
            // used, with middle on that neighbour.
            if (float.IsPositiveInfinity(minSum))
            {
                from = firstWP;
                to = firstWP.GetConnectedWaypoint(0);
                middle = firstWP.Position;
            }
        }

        /// <summary>
        /// Builds the link between the courtyard waypoint and its first connected neighbour,
        /// returning early if either end passed in is already a courtyard waypoint; the side test
        /// checks whether the point lies toward that neighbour (angle under 90°), and middle is
        /// placed on the neighbour on that side, otherwise on the courtyard waypoint.
        /// </summary>
        public void GetNearestCourtyartWaypoint(ref IWaypoint from, ref IWaypoint to, ref Vector3 middle,
            Vector3 point, Vector3 direction, IWaypoint nearestCourtyardWaypoint)
        {
            if (@from != null && @from.LayoutType == LayoutType.Courtyart)
            {
                    return;
            }
            if (to != null && to.LayoutType == LayoutType.Courtyart)
            {
                    return;
            }
            var isStill = direction.magnitude < 1e-9;
            var nextToNearestCourtyardWaypoint = nearestCourtyardWaypoint.GetConnectedWaypoint(0);
            if (nextToNearestCourtyardWaypoint == null)
            {
                TorralioLogger.Error("Waypoint " + nearestCourtyardWaypoint.Num + " has no links");
                return;
            }
            var correctDirection = Vector3.Angle(point - nearestCourtyardWaypoint.Position,
                nextToNearestCourtyardWaypoint.Position - nearestCourtyardWaypoint.Position) < 90;
            middle = correctDirection ? nextToNearestCourtyardWaypoint.Position : nearestCourtyardWaypoint.Position;
            // Moving and on the neighbour's side, or still and on the other side, gives
            // neighbour→courtyard if that reverse link exists; every other case, or no reverse
            // link, gives courtyard→neighbour.
            if ((correctDirection ^ isStill) && nextToNearestCourtyardWaypoint.GetLink(nearestCourtyardWaypoint) != null)
            {
                from = nextToNearestCourtyardWaypoint;
                to = nearestCourtyardWaypoint;
            }
            else
            {
                from = nearestCourtyardWaypoint;
                to = nextToNearestCourtyardWaypoint;
            }
        }

        /// <summary>
        /// Horizontal angle in degrees, 0 to 180; both vectors are copies, so flattening y does not
        /// reach the caller, and a zero-length first vector returns 0.
        /// </summary>
        public float GetAngle(Vector3 first, Vector3 second)
        {
            if (first.magnitude < 1e-9)
            {
                return 0;
            }
            first.y = second.y = 0;
            return Vector3.Angle(first, second);
        }

        /// <summary>
        /// точка на отрезке, которая ближе всех к данной точки
        /// </summary>
        /// <param name="startPos">точка начала отрезка</param>
        /// <param name="nextPos">точка конца отрезка</param>
        /// <param name="point">данная точка</param>
        private Vector3 GetNearestPointOnSegment(Vector3 startPos, Vector3 nextPos, Vector3 point)
        {
            // Foot of the perpendicular, found by intersecting the line through startPos along the
            // segment with the plane through point whose normal is that same direction.
            var back = nextPos - startPos;
            back.Normalize();
            Vector3 res;
            Math3d.LinePlaneIntersection(out res, startPos, back, back, point);
            // If the foot falls outside the segment's XZ bounding box, the nearer endpoint by 3D
            // distance is used instead.
            if (!MathHelper.InRange(res.x, Mathf.Min(startPos.x, nextPos.x), Mathf.Max(startPos.x, nextPos.x)) ||
                !MathHelper.InRange(res.z, Mathf.Min(startPos.z, nextPos.z), Mathf.Max(startPos.z, nextPos.z)))
            {
                res = Vector3.Distance(point, startPos) < Vector3.Distance(point, nextPos) ? startPos : nextPos;
            }
            return res;
        }

        /// <summary>
        /// расчет "расстояния" между точками с учетом направлений
        /// </summary>
        /// <param name="targetPoint">первая точка</param>
        /// <param name="targetDirection">направление в первой точке</param>
        /// <param name="point">вторая точка</param>
        /// <param name="direction">направление во второй точке</param>
        public float Distance(Vector3 targetPoint, Vector3 targetDirection, Vector3 point, Vector3 direction)
        {
            // Adds a cubic heading penalty: 90° adds (90/60)³ = 3.375 while 30° adds only 0.125,
            // so small deviations barely count; it is skipped when the target direction has almost
            // no horizontal part.
            var distance = Vector3.Distance(point, targetPoint);
            targetDirection.y = 0;
            direction.y = 0;
            if (targetDirection.magnitude > 0.01f)
            {
                var angleScore = Vector3.Angle(direction, targetDirection); //in degrees
                distance = distance + Mathf.Pow(angleScore/60, 3);
            }
            return distance;
        }

        /// <summary>
        /// One wrapper per name, created on first use and moved to the new position on every call.
        /// </summary>
        private IWaypoint GetTemporaryWP(string name, Vector3 position)
        {
            if (!_temporaryWP.ContainsKey(name))
            {
                _temporaryWP[name] = new WaypointWrapper();
            }
            var wp = _temporaryWP[name];
            wp.Position = position;
            return wp;
        }

        private void Swap<T>(ref T a, ref T b)
        {
            var t = a;
            a = b;
            b = t;
        }
    }
}
