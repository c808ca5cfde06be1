/*
 * Keeps (key, value) pairs in a list laid out as a binary min-heap: the children of index i sit at
 * 2i+1 and 2i+2, and no child has a smaller key than its parent. Enqueue appends and sifts up, and
 * Dequeue moves the last pair to the root and sifts down. FirstKey and Dequeue both read index 0,
 * so callers check Size first.
 */
using System.Collections.Generic;

namespace ParkingMania2.Algorithms.General
{
    /// <summary>
    /// Min-priority queue on a binary heap: Dequeue gives the value with the smallest key.
    /// </summary>
    public class PriorityQueue<T>
    {
        private readonly List<KeyValuePair<float, T>> _heap;

        /// <summary>
        /// Capacity only presizes the list, and the heap grows past it.
        /// </summary>
        public PriorityQueue(int capacity)
        {
            _heap = new List<KeyValuePair<float, T>>(capacity);
        }

        public int Size
        {
            get { return _heap.Count; }
        }

        public void Enqueue(float key, T value)
        {
            _heap.Add(new KeyValuePair<float, T>(key, value));
            var i = _heap.Count - 1;
            while (i > 0)
            {
                // Example: a pair added at index 4 compares with its parent at (4 - 1) / 2 = 1,
                // then possibly with 0.
                var parent = (i - 1) / 2;
                if (_heap[parent].Key <= _heap[i].Key)
                    break;
                Swap(i, parent);
                i = parent;
            }
        }

        public float FirstKey()
        {
            // On an empty heap the list indexer throws ArgumentOutOfRangeException.
            return _heap[0].Key;
        }

        public T Dequeue()
        {
            var first = _heap[0].Value;
            var last = _heap.Count - 1;
            // With one pair, last is 0, so the root is copied onto itself and removed. The loop
            // then finds no children and stops.
            _heap[0] = _heap[last];
            _heap.RemoveAt(last);

            var i = 0;
            while (true)
            {
                var smallest = i;
                var left = 2 * i + 1;
                var right = left + 1;
                // The pair swaps with the smaller of its children, which keeps the larger child's
                // subtree valid.
                if (left < _heap.Count && _heap[left].Key < _heap[smallest].Key)
                    smallest = left;
                if (right < _heap.Count && _heap[right].Key < _heap[smallest].Key)
                    smallest = right;
                if (smallest == i)
                    break;
                Swap(i, smallest);
                i = smallest;
            }
            return first;
        }

        private void Swap(int a, int b)
        {
            var t = _heap[a];
            _heap[a] = _heap[b];
            _heap[b] = t;
        }
    }
}
