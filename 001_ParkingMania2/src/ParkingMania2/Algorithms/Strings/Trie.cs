using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Character trie. Keys are stored exactly as given, so callers lower-case them themselves.
    /// </summary>
    public class Trie<T> : ITrie<T>
    {
        private TrieNode<T> _root = new TrieNode<T>();

        public TrieIterator<T> RootIterator
        {
            get { return _root; }
        }

        public TrieNode<T> RootNode
        {
            get { return _root; }
        }

        /// <summary>
        /// Replaces the value of a key that is already present.
        /// </summary>
        public TrieIterator<T> SetValue(string key, T value)
        {
            TrieNode<T> node = _root;
            foreach (char symbol in key)
            {
                node = node.GetOrAddChild(symbol);
            }
            node.SetValue(value);
            return node;
        }

        /// <summary>
        /// Nodes left with neither value nor children are cut off, so a removed key leaves no path
        /// for the greedy tokenizer to walk into.
        /// </summary>
        public bool RemoveByKey(string key)
        {
            Stack<KeyValuePair<TrieNode<T>, char>> path = new Stack<KeyValuePair<TrieNode<T>, char>>();
            TrieNode<T> node = _root;
            foreach (char symbol in key)
            {
                TrieNode<T> child;
                if (!node.Children.TryGetValue(symbol, out child))
                {
                    return false;
                }
                path.Push(new KeyValuePair<TrieNode<T>, char>(node, symbol));
                node = child;
            }
            if (!node.HasValue)
            {
                return false;
            }
            node.ClearValue();
            while (path.Count > 0 && !node.HasValue && node.Children.Count == 0)
            {
                KeyValuePair<TrieNode<T>, char> step = path.Pop();
                step.Key.Children.Remove(step.Value);
                node = step.Key;
            }
            return true;
        }
    }
}
