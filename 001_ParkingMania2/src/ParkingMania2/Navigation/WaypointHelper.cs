/*
 * Computes shortest routes over the waypoint graph, indexed by each waypoint's Num. Initialize
 * builds an adjacency list from links, adding a reverse edge for two-way links and a mirrored one
 * in undirected mode. Distance and parent matrices hold one row per source vertex, filled on
 * demand by Dijkstra and flagged in _calculated until ClearCalculated invalidates them after an
 * edge edit. Dijkstra and SPFA add a large penalty when a route turns back sharply, so GetDistance
 * and GetShortestPath favour routes without near U-turns, while BuildGraph, AddEdge and Floyd fill
 * the dense matrices directly without that penalty.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Algorithms.General;
using ParkingMania2.Algorithms.KDTree;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Navigation
{
    /// <summary>
    ///     Fl = (
    ///     (0,w1,∞,w2,∞)
    ///     (w1,0,w3,w4,w5)
    ///     (∞,w3,0,w6,∞)
    ///     (w2,w4,w6,0,w7)
    ///     (∞,w5,∞,w7,0) формат матрицы
    ///     Cуть алгоритма в замене дуг гипотетического пути более короткими дугами
    ///     Dynamic programming
    ///     Непрерывное улучшение гипотетического рещения до тех пор, пока улучшения двигают его к оптимальному решению.
    /// </summary>
    public struct Edge
    {
        /// <summary>
        /// From and To are waypoint Num indices; Weight is the traversal cost, infinite for a
        /// placeholder that stands for no edge.
        /// </summary>
        public int From;
        public int To;
        public float Weight;


        public Edge(int from, int to, float weight)
        {
            From = from;
            To = to;
            Weight = weight;
        }
    }

    public class WaypointHelper
    {
        /// <summary>
        /// Undirected mode mirrors one-way links and also turns off the sharp-turn penalty.
        /// </summary>
        private bool _isUndirected;
        private Waypoint[] _waypoints;
        //граф в виде списка смежности
        private List<Edge>[] _graph;
        //минимум веса между точками
        //минимальный путь между точками
        private float[,] _distances;
        /// <summary>
        /// _parent[s, v] is the vertex before v on the best path from s, s itself when v is s and
        /// -1 while v is unreached; _distances uses the same row and column layout.
        /// </summary>
        private int[,] _parent;
        private int _count;
        /// <summary>
        /// An angle under 45° between the vector back to the previous waypoint and the vector on to
        /// the next means the route nearly doubles back; driving straight gives 180° and no
        /// penalty.
        /// </summary>
        private const float MinAllowedAcuteAngle = 45f;
        public float AdditionalWeightForAcuteAngle = 1000f;
        /// <summary>
        /// One flag per source row, set once Dijkstra or SPFA has filled that row.
        /// </summary>
        private bool[] _calculated;

        public WaypointHelper(bool isUndirected = false)
        {
            _isUndirected = isUndirected;
            if (isUndirected)
            {
                AdditionalWeightForAcuteAngle = 0f;
            }
        }

        public void Initialize(Waypoint[] waypoints, List<WaypointLink> links)
        {
            // Num values must lie in 0.._count-1 because they index every array; the matrices
            // start unfilled, and Dijkstra resets a row before filling it.
            _count = waypoints.Length;
            _waypoints = waypoints;
            _distances = new float[_count, _count];
            _parent = new int[_count, _count];

            BuildSparseGraph(links);
            _calculated = new bool[_count];
        }

        /// <summary>
        /// Resets the dense matrices, loads each link as a direct entry keeping the cheapest of
        /// parallel links, and clears _calculated; Floyd can then relax these entries.
        /// </summary>
        public void BuildGraph(List<WaypointLink> links)
        {
            for (var i = 0; i < _count; i++)
            {
                for (var j = 0; j < _count; j++)
                {
                    _distances[i, j] = i == j ? 0f : float.PositiveInfinity;
                    _parent[i, j] = i == j ? i : -1;
                }
            }
            ClearCalculated();
            foreach (var link in links)
            {
                var from = link.First.Num;
                var to = link.Second.Num;
                AddEdge(from, to, link.DirectLinkLength);
                if (link.TwoWayLink)
                {
                    AddEdge(to, from, link.InverseLinkLength);
                }
                else if (_isUndirected)
                {
                    AddEdge(to, from, link.DirectLinkLength);
                }
            }
        }

        public void AddEdge(int from, int to, float cost)
        {
            // Keeps the cheaper cost when the pair already has an entry, recording from as the
            // parent.
            if (cost < _distances[from, to])
            {
                _distances[from, to] = cost;
                _parent[from, to] = from;
            }
        }

        public void BuildSparseGraph(List<WaypointLink> links)
        {
            _graph = new List<Edge>[_count];
            for (int i = 0; i < _count; i++)
            {
                _graph[i] = new List<Edge>();
            }
            foreach (var link in links)
            {
                var from = link.First.Num;
                var to = link.Second.Num;
                _graph[from].Add(new Edge(from, to, link.DirectLinkLength));
                if (link.TwoWayLink)
                {
                    _graph[to].Add(new Edge(to, from, link.InverseLinkLength));
                }
                else if (_isUndirected)
                {
                    _graph[to].Add(new Edge(to, from, link.DirectLinkLength));
                }
            }
        }

        public Edge GetEdge(int from, int to)
        {
            // Among parallel edges only the lightest is returned; with none, an infinite
            // placeholder is returned, which ReplaceEdge can later put back.
            if (_graph[from].Any(e => e.To == to))
            {
                return _graph[from].Where(e => e.To == to).OrderBy(e => e.Weight).First();
            }
            else
            {
                return new Edge(from, to, float.PositiveInfinity);
            }
        }

        public void ReplaceEdge(Edge edge)
        {
            // Drops every From→To edge, parallel ones included, before adding the new one, so at
            // most one such edge remains.
            _graph[edge.From].RemoveAll(e => e.To == edge.To);
            _graph[edge.From].Add(edge);
        }

        public void ClearCalculated()
        {
            for (var i = 0; i < _calculated.Length; i++)
            {
                _calculated[i] = false;
            }
        }

        /// <summary>
        ///     Флойд за одну границу поиска
        ///     Для графа из n нод, за n-1 раз дает кратчайшие по длине пути
        /// </summary>
        public void Floyd()
        {
            float d;
            for (var k = 0; k < _count; k++)
            {
                for (var i = 0; i < _count; i++)
                {
                    for (var j = 0; j < _count; j++)
                    {
                        d = _distances[i, k] + _distances[k, j];
                        if (_distances[i, j] > d)
                        {
                            _distances[i, j] = d;
                            // The best path to j through k ends with k's path to j, so j's
                            // predecessor is taken from row k.
                            _parent[i, j] = _parent[k, j];
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Дейкстра для поиска кратчайших путей
        ///     для графа с n вершинами и m дугами (ребрами)
        ///     non-negative  Ваш граф не содержит отрицательных ребер
        ///     Дейкстра с кучей O(m log n)
        /// </summary>
        public void Dijkstra(int startVertex)
        {
            // Each source row is computed once and then reused until ClearCalculated resets the
            // flags.
            if (_calculated[startVertex])
            {
                return;
            }

            _calculated[startVertex] = true;

            for (var i = 0; i < _count; i++)
            {
                _distances[startVertex, i] = float.PositiveInfinity;
                _parent[startVertex, i] = -1;
            }
            _distances[startVertex, startVertex] = 0f;
            _parent[startVertex, startVertex] = startVertex;
            var priorityQueue = new PriorityQueue<int>(64);
            priorityQueue.Enqueue(0, startVertex);
            while (priorityQueue.Size > 0)
            {
                var traveled = priorityQueue.FirstKey();
                var u = priorityQueue.Dequeue();
                // A key larger than the current label marks a queue entry left behind by a later
                // improvement; it is skipped rather than removed.
                if (traveled > _distances[startVertex, u])
                {
                    continue;
                }

                var fromW = _waypoints[u];
                //рассматриваем связанные вершины к u
                foreach (var edge in _graph[u])
                {
                    var v = edge.To;
                    var toW = _waypoints[v];
                    //если путь меньше, сохраняем и добавляем
                    //с учетом угла
                    var newL = traveled + edge.Weight + AdditionalWeight(_waypoints[_parent[startVertex, u]], fromW, toW);
                    if (newL < _distances[startVertex, v])
                    {
                        _distances[startVertex, v] = newL;
                        _parent[startVertex, v] = u;
                        priorityQueue.Enqueue(newL, v);
                    }
                }
            }
        }

        /// <summary>
        ///     SPFA
        ///     Дейкстра O(V^2) или можно взять кучу O(mlogm) SPFA 
        ///     Цель:   кратчайший путь
        ///     Метод:  кратчайшие пути
        ///     Структура данных: графы
        ///     Reference: CLRS (2nd Edition) P527
        ///     Время: O(kE) (k<2 на практике)
        /// </summary>
        public void ShortestPathFasterAlgorithm(int startVertex)
        {
            // Reads edges from the waypoints' own links rather than from _graph, so weights
            // changed through ReplaceEdge do not affect it; it shares the _calculated flags with
            // Dijkstra.
            if (_calculated[startVertex])
            {
                return;
            }

            _calculated[startVertex] = true;

            for (var i = 0; i < _count; i++)
            {
                _distances[startVertex, i] = float.PositiveInfinity;
                _parent[startVertex, i] = -1;
            }
            var inQ = new bool[_count];
            _distances[startVertex, startVertex] = 0f;
            _parent[startVertex, startVertex] = startVertex;
            inQ[startVertex] = true;
            var q = new Queue<int>();
            q.Enqueue(startVertex);

            while (q.Count > 0)
            {
                var u = q.Dequeue();
                var traveledDistance = _distances[startVertex, u];
                var fromW = _waypoints[u];
                inQ[u] = false;
                for (var i = 0; i < fromW.Links.Count; i++)
                {
                    var toW = fromW.GetConnectedWaypoint(i);
                    var newL = traveledDistance + fromW.GetConnectedWaypointDistance(i) + AdditionalWeight(_waypoints[_parent[startVertex, u]], fromW, toW);
                    var v = toW.Num;
                    if (newL < _distances[startVertex, v])
                    {
                        _distances[startVertex, v] = newL;
                        _parent[startVertex, v] = u;
                        // inQ keeps a vertex from being queued again while it is already waiting.
                        if (!inQ[v])
                        {
                            q.Enqueue(v);
                        }
                    }
                }
            }

        }

        public float GetDistance(IWaypoint from, IWaypoint to)
        {
            // Returns infinity when to cannot be reached from from.
            Dijkstra(from.Num);
            return _distances[from.Num, to.Num];
        }

        public List<IWaypoint> GetShortestPath(IWaypoint from, IWaypoint to)
        {
            Dijkstra(from.Num);
            var path = new List<IWaypoint>();
            path.Add(to);
            while (!to.Equals(from))
            {
                // Walks predecessors back from to; for an unreachable target the first parent is
                // -1 and the list holds only to, while parents 5→3→0 give [0, 3, 5] after the
                // reverse.
                var next = _parent[from.Num, to.Num];
                if (next == -1)
                {
                    break;
                }
                to = _waypoints[next];
                path.Add(to);
            }
            path.Reverse();
            return path;
        }


        public float AdditionalWeight(IWaypoint first, IWaypoint middle, IWaypoint second)
        {
            // Missing or coinciding points mean there is no turn to judge.
            if (first == null || second == null || middle == null)
            {
                return 0f;
            }
            if (first.Equals(middle) || second.Equals(middle) || first.Equals(second))
            {
                return 0f;
            }
            var v1 = (first.Position - middle.Position);
            var v2 = (second.Position - middle.Position);
            v1.y = v2.y = 0f;
            var angle = Vector3.Angle(v1, v2);
            // A route leaving 20° from the direction it came in adds
            // AdditionalWeightForAcuteAngle, 1000 by default, while 45° or wider adds nothing.
            return angle < MinAllowedAcuteAngle ? AdditionalWeightForAcuteAngle : 0f;
        }
    }
}
