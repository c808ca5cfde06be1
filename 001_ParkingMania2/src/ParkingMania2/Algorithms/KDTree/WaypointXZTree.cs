using System.Collections;
using System.Collections.Generic;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Algorithms.KDTree
{
    /// <summary>
    /// Two-dimensional KD tree of waypoints on the ground plane (X and Z). Positions are taken
    /// when the tree is built, so moving a waypoint later needs a new tree.
    /// </summary>
    public class WaypointXZTree
    {
        private class Node
        {
            public Waypoint Waypoint;
            public float X;
            public float Z;
            public bool SplitByX;
            public Node Left;
            public Node Right;
        }

        /// <summary>
        /// Yields the found waypoints nearest first; CurrentDistance is the XZ distance of Current
        /// to the searched point.
        /// </summary>
        public class NearestNeighbour : IEnumerator<Waypoint>
        {
            private readonly List<KeyValuePair<float, Waypoint>> _found;
            private int _index = -1;

            internal NearestNeighbour(List<KeyValuePair<float, Waypoint>> found)
            {
                _found = found;
            }

            public Waypoint Current
            {
                get { return _found[_index].Value; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public float CurrentDistance
            {
                get { return Mathf.Sqrt(_found[_index].Key); }
            }

            public bool MoveNext()
            {
                return ++_index < _found.Count;
            }

            public void Reset()
            {
                _index = -1;
            }

            public void Dispose()
            {
            }
        }

        private Node _root;

        public static WaypointXZTree BuildFromWaypoints(Waypoint[] waypoints)
        {
            var nodes = new Node[waypoints.Length];
            for (int i = 0; i < waypoints.Length; i++)
            {
                var position = waypoints[i].Position;
                nodes[i] = new Node {Waypoint = waypoints[i], X = position.x, Z = position.z};
            }
            return new WaypointXZTree {_root = Build(nodes, 0, nodes.Length, true)};
        }

        public NearestNeighbour NearestNeighbors(Waypoint waypoint, int count)
        {
            return NearestNeighbors(waypoint.Position, count);
        }

        public NearestNeighbour NearestNeighbors(Vector3 point, int count)
        {
            var found = new List<KeyValuePair<float, Waypoint>>(count + 1);
            if (count > 0)
            {
                Search(_root, point.x, point.z, count, found);
            }
            return new NearestNeighbour(found);
        }

        /// <summary>
        /// Splits at the median of the range on X or Z in turn.
        /// </summary>
        private static Node Build(Node[] nodes, int from, int to, bool splitByX)
        {
            if (from >= to)
            {
                return null;
            }
            System.Array.Sort(nodes, from, to - from, Comparer<Node>.Create((a, b) => splitByX ? a.X.CompareTo(b.X) : a.Z.CompareTo(b.Z)));
            int middle = (from + to)/2;
            var node = nodes[middle];
            node.SplitByX = splitByX;
            node.Left = Build(nodes, from, middle, !splitByX);
            node.Right = Build(nodes, middle + 1, to, !splitByX);
            return node;
        }

        /// <summary>
        /// Keeps found sorted by squared distance and at most count long. The far side of a split
        /// is visited only while it can still hold something nearer than the worst kept entry.
        /// </summary>
        private static void Search(Node node, float x, float z, int count, List<KeyValuePair<float, Waypoint>> found)
        {
            if (node == null)
            {
                return;
            }
            float sqrDistance = (node.X - x)*(node.X - x) + (node.Z - z)*(node.Z - z);
            if (found.Count < count || sqrDistance < found[found.Count - 1].Key)
            {
                int index = found.Count;
                while (index > 0 && found[index - 1].Key > sqrDistance)
                {
                    index--;
                }
                found.Insert(index, new KeyValuePair<float, Waypoint>(sqrDistance, node.Waypoint));
                if (found.Count > count)
                {
                    found.RemoveAt(found.Count - 1);
                }
            }

            float delta = node.SplitByX ? x - node.X : z - node.Z;
            Search(delta < 0 ? node.Left : node.Right, x, z, count, found);
            if (found.Count < count || delta*delta < found[found.Count - 1].Key)
            {
                Search(delta < 0 ? node.Right : node.Left, x, z, count, found);
            }
        }
    }
}
