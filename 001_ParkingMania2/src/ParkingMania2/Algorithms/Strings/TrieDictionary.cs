/*
 * Implements IDictionary over a Trie<T>. Lookups walk TrieNode children one character at a time
 * from the root, writes go through the trie's SetValue and RemoveByKey, and enumeration rebuilds
 * each key by a recursive walk. The entry count is kept in _count beside the trie and changes only
 * in the indexer setter, Remove and Clear, so every change must go through those members to keep
 * Count right.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Algorithms.Strings;

namespace Algorithms.Strings
{
    /// <summary>
    /// String-keyed dictionary kept in a character trie, so every key under a prefix is reached
    /// from one node. Enumeration runs depth-first, in insertion order of each node's characters.
    /// </summary>
    public class TrieDictionary<T> : IDictionary<string, T>
    {
        /// <summary>
        /// Static, so every TrieDictionary shares this one generator.
        /// </summary>
        private static Random _random = new Random();

        private Trie<T> _trie = new Trie<T>();
        /// <summary>
        /// Must equal the number of nodes whose HasValue is true.
        /// </summary>
        private int _count;

        public T this[string key]
        {
            get
            {
                T value;
                if (!TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException(key);
                }
                return value;
            }
            set
            {
                // The check runs before SetValue, so overwriting an existing key leaves the count
                // as it is.
                if (!ContainsKey(key))
                {
                    _count++;
                }
                _trie.SetValue(key, value);
            }
        }

        public ICollection<string> Keys
        {
            // Keys and Values build a fresh list from a full walk on every read. Changes to that
            // list do not reach the dictionary.
            get { return this.Select(pair => pair.Key).ToList(); }
        }

        public ICollection<T> Values
        {
            get { return this.Select(pair => pair.Value).ToList(); }
        }

        public int Count
        {
            get { return _count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(string key, T value)
        {
            if (ContainsKey(key))
            {
                throw new ArgumentException("An item with the same key has already been added: " + key);
            }
            this[key] = value;
        }

        public void Add(KeyValuePair<string, T> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // Clear swaps in a new trie rather than emptying the old one.
            _trie = new Trie<T>();
            _count = 0;
        }

        public bool Contains(KeyValuePair<string, T> item)
        {
            T value;
            return TryGetValue(item.Key, out value) && EqualityComparer<T>.Default.Equals(value, item.Value);
        }

        public bool ContainsKey(string key)
        {
            // A node can exist only as part of a longer key. For example, after adding "car", the
            // node for "ca" exists without a value, so HasValue decides whether the key itself was
            // stored.
            TrieNode<T> node = FindNode(key);
            return node != null && node.HasValue;
        }

        public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
        {
            // Entries are copied in enumeration order starting at arrayIndex. An array that is too
            // short throws partway, after the earlier entries are written.
            foreach (KeyValuePair<string, T> pair in this)
            {
                array[arrayIndex++] = pair;
            }
        }

        public bool Remove(string key)
        {
            // The count drops only when the trie reports that it removed something.
            if (!_trie.RemoveByKey(key))
            {
                return false;
            }
            _count--;
            return true;
        }

        public bool Remove(KeyValuePair<string, T> item)
        {
            // The pair is removed only when the stored value equals item.Value.
            return Contains(item) && Remove(item.Key);
        }

        public bool TryGetValue(string key, out T value)
        {
            TrieNode<T> node = FindNode(key);
            bool found = node != null && node.HasValue;
            // A missing key gives default(T) and false.
            value = found ? node.Value : default(T);
            return found;
        }

        /// <summary>
        /// Picks uniformly among the values whose keys start with prefix, the prefix itself
        /// included. Returns false when there is none.
        /// </summary>
        public bool TryGetRandomValueWithPrefix(string prefix, out T value)
        {
            // An empty prefix returns the root, because the walk runs no steps, so every value is
            // a candidate.
            TrieNode<T> node = FindNode(prefix);
            List<T> values = node == null ? new List<T>() : Collect(prefix, node).Select(pair => pair.Value).ToList();
            // Next(n) returns 0 to n - 1, so each collected value is equally likely.
            value = values.Count > 0 ? values[_random.Next(values.Count)] : default(T);
            return values.Count > 0;
        }

        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return Collect(string.Empty, _trie.RootNode).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private TrieNode<T> FindNode(string key)
        {
            TrieNode<T> node = _trie.RootNode;
            foreach (char symbol in key)
            {
                // A missing child sets node to null through the out argument, so the method
                // returns null at once.
                if (!node.Children.TryGetValue(symbol, out node))
                {
                    return null;
                }
            }
            return node;
        }

        /// <summary>
        /// The prefix is the key spelled so far, and each level appends its child's character. For
        /// example, root to 'c' to 'a' with a value yields "ca". The recursion is lazy and nests
        /// one iterator per character of the key.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, T>> Collect(string prefix, TrieNode<T> node)
        {
            if (node.HasValue)
            {
                yield return new KeyValuePair<string, T>(prefix, node.Value);
            }
            foreach (KeyValuePair<char, TrieNode<T>> child in node.Children)
            {
                foreach (KeyValuePair<string, T> pair in Collect(prefix + child.Key, child.Value))
                {
                    yield return pair;
                }
            }
        }
    }
}
