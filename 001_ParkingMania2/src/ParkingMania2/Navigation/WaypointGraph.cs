/*
 * Builds three views of the waypoint network from its links: an undirected graph with edges of
 * cost 0 or 1 that answers distance and path queries, a DFS that marks vertices using entry times
 * and low-link values, and a directed search that groups vertices into strongly connected
 * components. Each class must have Initialize called before its query methods, because Initialize
 * allocates the per-waypoint arrays and fills the adjacency lists. Every array is indexed by
 * Waypoint.Num, so the numbers must run from 0 to the waypoint count minus one. In the path
 * helper, each WaypointLink gives a cost-1 edge and each proximity edge found through the k-d tree
 * costs 0. Bfs computes one row of the distance and parent matrices per start waypoint the first
 * time it is needed, and later queries reuse that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Algorithms.KDTree;
using ParkingMania2.Waypoints;

namespace ParkingMania2.Navigation
{
    /// <summary>
    /// Stores a distance and a parent for every pair of waypoints, so memory grows with the square
    /// of the waypoint count.
    /// </summary>
    public class WaypointUndirectedExtendedGraphHelper
    {
        /// <summary>
        /// Maps a vertex index back to its Waypoint so GetShortestPath can return Waypoint objects.
        /// </summary>
        private Waypoint[] _waypoints;
        /// <summary>
        /// Adjacency lists of (neighbour index, cost) pairs; each undirected edge is stored once in
        /// each endpoint's list.
        /// </summary>
        private List<KeyValuePair<int, int>>[] _graph;
        /// <summary>
        /// _distances[s, v] is the cost from s to v; row s is only valid after Bfs(s), and
        /// int.MaxValue means v is unreachable.
        /// </summary>
        private int[,] _distances;
        /// <summary>
        /// _parent[s, v] is the vertex before v on a shortest path from s; the start is its own
        /// parent, and -1 marks an unreachable vertex.
        /// </summary>
        private int[,] _parent;
        private int _count;
        /// <summary>
        /// Marks rows that are already computed; rows are never invalidated, so an edge added with
        /// AddUndirectedEdge after Bfs(s) has run does not change row s.
        /// </summary>
        private bool[] _calculated;

        public WaypointUndirectedExtendedGraphHelper() {}

        /// <summary>
        /// Calling this again discards all earlier rows, because every array is reallocated.
        /// </summary>
        public void Initialize(Waypoint[] waypoints, List<WaypointLink> links, WaypointXZTree waypointTree)
        {
            _count = waypoints.Length;
            _waypoints = waypoints;
            _distances = new int[_count, _count];
            _parent = new int[_count, _count];
            _calculated = new bool[_count];
            _graph = new List<KeyValuePair<int, int>>[_count];
            for (int i = 0; i < _count; ++i)
            {
                _graph[i] = new List<KeyValuePair<int, int>>();
            }
            BuildGraph(links);
            // Proximity edges are added after the link edges, but AddExtendedLinks checks for
            // existing links through Waypoint.GetLink rather than through _graph.
            AddExtendedLinks(waypoints, waypointTree);
        }

        /// <summary>
        /// Treats every link as two-way with cost 1; duplicate links add parallel edges, which only
        /// add work to Bfs.
        /// </summary>
        public void BuildGraph(List<WaypointLink> links)
        {
            foreach (var link in links)
            {
                int from = link.First.Num;
                int to = link.Second.Num;
                AddUndirectedEdge(from, to, 1);
            }
        }

        /// <summary>
        /// For each non-courtyard waypoint, inspects tree neighbours and adds at most one zero-cost
        /// edge, to the first neighbour that is neither the waypoint itself nor already linked to
        /// it in either direction.
        /// </summary>
        public void AddExtendedLinks(Waypoint[] waypoints, WaypointXZTree waypointTree)
        {
            foreach (var waypoint in _waypoints)
            {
                // It's bad idea to add new links to the courtyard cause building the cost matrice of these new links WILL be
                // a pain in the butt
                if(waypoint.LayoutType == LayoutType.Courtyart) continue;
                // Counts neighbours skipped because they are the waypoint itself or already linked
                // to it.
                int notNeededWaypointCount = 0;

                // The enumerator is stepped by hand so that CurrentDistance can be read for the
                // current neighbour.
                var neighboursToCheck = waypointTree.NearestNeighbors(waypoint, 5);
                while (neighboursToCheck.MoveNext())
                {
                    Waypoint neighbour = neighboursToCheck.Current;
                    if (neighbour.Num == waypoint.Num || neighbour.GetLink(waypoint) != null || waypoint.GetLink(neighbour) != null)
                    {
                        ++notNeededWaypointCount;
                        continue;
                    }

                    // After two or more skips, a candidate at CurrentDistance 5 or more ends the
                    // search with no edge; for example, if the waypoint itself and one linked
                    // neighbour were skipped, a candidate at distance 6 is rejected.
                    if (notNeededWaypointCount >= 2 && neighboursToCheck.CurrentDistance >= 5) break;
                    // A courtyard candidate also ends the search with no edge, because the break
                    // below runs in either case.
                    if (neighbour.LayoutType != LayoutType.Courtyart)
                        AddUndirectedEdge(waypoint.Num, neighbour.Num, 0);

                    // A waypoint can still end up with more than one proximity edge, because other
                    // waypoints may each add an edge to it.
                    break;
                }
            }
        }

        /// <summary>
        /// Does not check for an existing edge; the reverse entry keeps the graph undirected.
        /// </summary>
        public void AddUndirectedEdge(int from, int to, int cost)
        {
            _graph[from].Add(new KeyValuePair<int, int>(to, cost));
            _graph[to].Add(new KeyValuePair<int, int>(from, cost));
        }

        // BFS for 0-1 cost graph using deque
        public void Bfs(int startVertex)
        {
            // Returns at once if row startVertex is already computed, so repeated queries from the
            // same start do no further work.
            if (_calculated[startVertex])
                return;
            _calculated[startVertex] = true;
            // int.MaxValue acts as infinity; currentDistance + cost cannot overflow, because only
            // vertices with a finite distance are ever queued.
            for (int i = 0; i < _count; ++i)
            {
                _distances[startVertex, i] = int.MaxValue;
                _parent[startVertex, i] = -1;
            }

            _distances[startVertex, startVertex] = 0;
            _parent[startVertex, startVertex] = startVertex;

            // The LinkedList is used as a deque, so the front always holds the smallest pending
            // distance. Trace with edges A-B cost 1, A-C cost 0 and C-B cost 0: popping A sets B
            // to 1 (pushed to the back) and C to 0 (pushed to the front). Popping C lowers B to 0
            // and pushes it to the front again. The later stale copy of B relaxes nothing.
            LinkedList<int> queue = new LinkedList<int>();
            queue.AddLast(startVertex);

            while (queue.Count > 0)
            {
                int currentVertex = queue.First.Value;
                queue.RemoveFirst();
                // Reads the current best distance rather than the value at push time, so a stale
                // entry repeats no relaxation.
                int currentDistance = _distances[startVertex, currentVertex];

                foreach (var edge in _graph[currentVertex])
                {
                    int neighbour = edge.Key;
                    int cost = edge.Value;

                    // The strict comparison keeps the first parent found among paths of equal
                    // cost.
                    if (_distances[startVertex, neighbour] > currentDistance + cost)
                    {
                        _distances[startVertex, neighbour] = currentDistance + cost;
                        _parent[startVertex, neighbour] = currentVertex;
                        if (cost == 0)
                        {
                            queue.AddFirst(neighbour);
                        }
                        else
                        {
                            queue.AddLast(neighbour);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns int.MaxValue when to cannot be reached from from.
        /// </summary>
        public int GetDistance(Waypoint from, Waypoint to)
        {
            Bfs(from.Num);
            return _distances[from.Num, to.Num];
        }

        /// <summary>
        /// Follows the parent row from to back to from, then reverses the list so it runs from→to;
        /// for example, with parents 3→2 and 2→0, a path from 0 to 3 is collected as [3,2,0] and
        /// returned as [0,2,3].
        /// </summary>
        public List<Waypoint> GetShortestPath(Waypoint from, Waypoint to)
        {
            Bfs(from.Num);
            List<Waypoint> path = new List<Waypoint>();
            path.Add(to);
            while (!to.Equals(from))
            {
                int parent = _parent[from.Num, to.Num];
                // For an unreachable target the loop stops here, and the result holds only to.
                if (parent == -1) break;
                to = _waypoints[parent];
                path.Add(to);
            }

            path.Reverse();
            return path;
        }
    }
    
    // Articulation point — точка сочленения
    public class WaypointArticulationPointFinder
    {
        /// <summary>
        /// Undirected adjacency lists: every link adds each endpoint to the other's list.
        /// </summary>
        private List<int>[] _graph;
        private Waypoint[] _waypoints;
        /// <summary>
        /// Entry time of each vertex; 0 means unvisited, which works because _time starts at 1.
        /// </summary>
        private int[] _tin;
        /// <summary>
        /// Lowest entry time reachable from the vertex's DFS subtree using at most one back edge.
        /// </summary>
        private int[] _fup;
        private bool[] _isArticulationPoint;

        /// <summary>
        /// Increases on entry and again on exit, so entry times are not consecutive.
        /// </summary>
        private int _time;
        private int _count;

        public WaypointArticulationPointFinder(){}

        public void Initialize(Waypoint[] waypoints, List<WaypointLink> links)
        {
            _count = waypoints.Length;
            _waypoints = waypoints;
            _graph = new List<int>[_count];
            for (int i = 0; i < _count; ++i)
            {
                _graph[i] = new List<int>();
            }
            _tin = new int[_count];
            _fup = new int[_count];
            _isArticulationPoint = new bool[_count];
            _time = 1;

            BuildNonOrderedGraph(links);
        }

        private void BuildNonOrderedGraph(List<WaypointLink> links)
        {
            foreach (var link in links)
            {
                _graph[link.First.Num].Add(link.Second.Num);
                _graph[link.Second.Num].Add(link.First.Num);
            }
        }

        private void SetIsArticulationPoint(int v)
        {
            _isArticulationPoint[v] = true;
        }

        private bool IsLeaf(int v)
        {
            return _graph[v].Count <= 1;
        }

        /// <summary>
        /// Returns true only when v is a leaf, or a non-root vertex with degree at most 2, and
        /// every tree child it visited also returned true.
        /// </summary>
        private bool dfs(int v, int parent)
        {
            if (_tin[v] > 0)
                return false;

            _fup[v] = _tin[v] = _time++;
            int childCount = 0;
            bool finish = IsLeaf(v) || parent != -1 && _graph[v].Count <= 2;

            bool isArticulationPoint = false;
            int successfulChildDfs = 0;

            for (int i = 0; i < _graph[v].Count; ++i)
            {
                int to = _graph[v][i];

                if (to == parent)
                    continue;

                if (_tin[to] > 0)
                {
                    // This edge leads to a vertex that is already visited; for a descendant,
                    // _tin[to] is larger, so the minimum does not change.
                    _fup[v] = Math.Min(_fup[v], _tin[to]);
                }
                else
                {
                    ++childCount;
                    successfulChildDfs += dfs(to, v) ? 1 : 0;
                    _fup[v] = Math.Min(_fup[v], _fup[to]);
                    // If the child's subtree cannot reach above v, removing v cuts it off.
                    isArticulationPoint |= _fup[to] >= _tin[v];
                }
            }

            // A root with more than one tree child counts, and so does any vertex of degree 0 or
            // 1, which means leaves are included.
            isArticulationPoint |= (parent < 0 && childCount > 1) || IsLeaf(v);
            if (isArticulationPoint)
            {
                // A candidate is marked only if it has no tree children or at least one child call
                // returned true; a candidate whose child subtrees all contain a vertex that fails
                // the child's test is left unmarked.
                if (successfulChildDfs > 0 || childCount == 0)
                {
                    SetIsArticulationPoint(v);
                }
            }

            _time++;
            return finish && successfulChildDfs == childCount;
        }

        /// <summary>
        /// Starts the DFS at the vertex of highest degree (the first one found on ties) and runs it
        /// once, so vertices outside that vertex's connected component are never marked.
        /// </summary>
        public List<Waypoint> GetArticulationPoint()
        {
            int startPoint = 0;
            for (int i = 0; i < _graph.Length; ++i)
            {
                if(_graph[i].Count > _graph[startPoint].Count)
                    startPoint = i;
            }
            dfs(startPoint, -1);
            // The result keeps the order of the waypoint array.
            return _waypoints.Where(x => _isArticulationPoint[x.Num]).ToList();
        }
    }

    /// <summary>
    /// Finds strongly connected components with a Tarjan-style DFS over the directed links.
    /// </summary>
    public class WaypointStronglyConnectedComponentFinder
    {
        /// <summary>
        /// Directed adjacency lists: a link always adds First→Second, and adds Second→First only
        /// when TwoWayLink is set.
        /// </summary>
        private List<int>[] _graph;
        private Waypoint[] _waypoints;
        private int[] _tin;
        private int[] _fup;
        // 0 - white
        // 1 - grey
        // 2 - black
        private int[] _used;
        /// <summary>
        /// Vertices that have been entered but not yet assigned to a component; being on this stack
        /// is the membership test used by dfs.
        /// </summary>
        private Stack<int> _ordered;

        private bool[] _isArticulationPoint;

        private int _time;
        private int _count;

        public WaypointStronglyConnectedComponentFinder() { }
        /// <summary>
        /// After GetStronglyConnectedComponents has run, every vertex is marked black, so a second
        /// call without reinitialising returns an empty list.
        /// </summary>
        public void Initialize(Waypoint[] waypoints, List<WaypointLink> links)
        {
            _count = waypoints.Length;
            _waypoints = waypoints;
            _graph = new List<int>[_count];
            for (int i = 0; i < _count; ++i)
            {
                _graph[i] = new List<int>();
            }
            _tin = new int[_count];
            _fup = new int[_count];
            _used = new int[_count];
            _ordered = new Stack<int>();
            _isArticulationPoint = new bool[_count];
            _time = 1;

            BuildOrderedGraph(links);
        }

        private void BuildOrderedGraph(List<WaypointLink> links)
        {
            foreach (var link in links)
            {
                _graph[link.First.Num].Add(link.Second.Num);
                if (link.TwoWayLink)
                {
                    _graph[link.Second.Num].Add(link.First.Num);
                }
            }
        }

        /// <summary>
        /// Each vertex is pushed onto _ordered on entry and popped only when the root of its
        /// component finishes.
        /// </summary>
        private void dfs(int v, List<List<int>> components)
        {
            _used[v] = 1;
            _fup[v] = _tin[v] = _time++;
            _ordered.Push(v);
            for (int j = 0; j < _graph[v].Count; ++j)
            {
                int to = _graph[v][j];
                // Contains scans the stack linearly; edges to vertices that already belong to a
                // finished component fail this test and do not lower _fup.
                if (_used[to] > 0 && _ordered.Contains(to))
                {
                    _fup[v] = Math.Min(_fup[v], _tin[to]);
                }
                else if (_used[to] == 0)
                {
                    dfs(to, components);
                    _fup[v] = Math.Min(_fup[v], _fup[to]);
                }
            }

            // Equal entry and low values make v the root of a component, which is every stack
            // entry down to and including v.
            if (_tin[v] == _fup[v])
            {
                var newComponent = new List<int>();
                int cur = -1;
                do
                {
                    cur = _ordered.Pop();
                    newComponent.Add(cur);
                } while (cur != v);
                // Component members are sorted by vertex index.
                newComponent.Sort();
                components.Add(newComponent);
            }
            _used[v] = 2;
        }

        /// <summary>
        /// The outer loop starts a DFS from every unvisited vertex, so isolated vertices become
        /// one-element components. OrderByDescending is a stable sort, so components of equal size
        /// keep the order in which they were found. The result holds vertex indices, not Waypoints.
        /// </summary>
        public List<List<int>> GetStronglyConnectedComponents()
        {
            var components = new List<List<int>>();

            for (int i = 0; i < _count; ++i)
            {
                if (_used[i] == 0)
                {
                    dfs(i, components);
                }
            }

            return components.OrderByDescending((l) => l.Count).ToList();
        }
    }
}
