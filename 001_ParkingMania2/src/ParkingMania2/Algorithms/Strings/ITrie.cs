/*
 * A trie maps string keys to values and is walked one character at a time through iterators,
 * starting from the root iterator or node.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public interface TrieIterator<T>
    {
        T Value { get; }
        bool HasValue { get; }
        void SetValue(T value);

        bool CanAcceptCharacter(char symbol);

        TrieIterator<T> AcceptCharacter(char symbol);
    }

    public interface ITrie<T>
    {
        TrieIterator<T> RootIterator { get; }
        TrieNode<T> RootNode { get; }

        TrieIterator<T> SetValue(string key, T value);
        bool RemoveByKey(string key);
    }
}
