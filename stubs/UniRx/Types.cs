// Small replacement for UniRx, written from the game's calls: Unit, Tuple, FrameCountType and IScheduler.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    public struct Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        public T1 Item1 { get; }
        public T2 Item2 { get; }

        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public bool Equals(Tuple<T1, T2> other) =>
            EqualityComparer<T1>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
        public override bool Equals(object obj) => obj is Tuple<T1, T2> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Item1, Item2);
        public override string ToString() => "(" + Item1 + ", " + Item2 + ")";
    }

    /// <summary>Which frame event drives the per-frame operators.</summary>
    public enum FrameCountType
    {
        /// <summary>
        /// This stub defines only Update. UniRx also has FixedUpdate and EndOfFrame.
        /// </summary>
        Update
    }

    public interface IScheduler
    {
        DateTimeOffset Now { get; }
        IDisposable Schedule(Action action);
        IDisposable Schedule(TimeSpan dueTime, Action action);
    }
}
