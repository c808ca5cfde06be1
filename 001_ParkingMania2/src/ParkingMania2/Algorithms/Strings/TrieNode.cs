/*
 * Holds one trie level: a child node for each next character and, separately, a flag for whether a
 * value ends here. Because of the flag, a stored default(T) still counts as present. GetOrAddChild
 * grows the tree when a key is set, while CanAcceptCharacter and AcceptCharacter only follow
 * existing children.
 */
using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Node of a Trie: children by character and an optional value. It is its own iterator, so
    /// walking the trie moves from node to node.
    /// </summary>
    public class TrieNode<T> : TrieIterator<T>
    {
        private Dictionary<char, TrieNode<T>> _children = new Dictionary<char, TrieNode<T>>();
        private T _value;
        private bool _hasValue;

        /// <summary>
        /// Returns the live dictionary, so changes made through it change the trie itself.
        /// </summary>
        public IDictionary<char, TrieNode<T>> Children
        {
            get { return _children; }
        }

        public T Value
        {
            get { return _value; }
        }

        public bool HasValue
        {
            get { return _hasValue; }
        }

        public void SetValue(T value)
        {
            _value = value;
            _hasValue = true;
        }

        public void ClearValue()
        {
            // Only the value is dropped. The children stay, so longer keys through this node
            // remain reachable.
            _value = default(T);
            _hasValue = false;
        }

        public bool CanAcceptCharacter(char symbol)
        {
            return _children.ContainsKey(symbol);
        }

        public TrieIterator<T> AcceptCharacter(char symbol)
        {
            // Throws KeyNotFoundException when no child exists for the character, so
            // CanAcceptCharacter is checked first.
            return _children[symbol];
        }

        public TrieNode<T> GetOrAddChild(char symbol)
        {
            TrieNode<T> child;
            if (!_children.TryGetValue(symbol, out child))
            {
                child = new TrieNode<T>();
                _children.Add(symbol, child);
            }
            return child;
        }
    }
}
