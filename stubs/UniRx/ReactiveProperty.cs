// Small replacement for UniRx, written from the game's calls: Subject, AsyncSubject, ReactiveProperty and ScheduledNotifier.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    /// <summary>Passes what it is told on to its subscribers (the game's missing classes make observables with it).</summary>
    public sealed class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly ISubject<T> _subject = System.Reactive.Subjects.Subject.Synchronize(new System.Reactive.Subjects.Subject<T>());

        public void OnNext(T value) => _subject.OnNext(value);
        public void OnError(Exception error) => _subject.OnError(error);
        public void OnCompleted() => _subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);
    }

    /// <summary>Keeps the last value it is told; once completed, gives it to every subscriber, also to later ones.</summary>
    public sealed class AsyncSubject<T> : IObservable<T>, IObserver<T>
    {
        readonly System.Reactive.Subjects.AsyncSubject<T> _subject = new System.Reactive.Subjects.AsyncSubject<T>();

        public void OnNext(T value) => _subject.OnNext(value);
        public void OnError(Exception error) => _subject.OnError(error);
        public void OnCompleted() => _subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);
    }

    /// <summary>
    /// Holds a value and tells subscribers the current value at once, then each change made through
    /// Value.
    /// </summary>
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [SerializeField]
        T value;

        [NonSerialized]
        readonly Subject<T> _changed = new Subject<T>();

        public ReactiveProperty() { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                _changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return _changed.Subscribe(observer);
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    /// <summary>Progress that is also an observable of the reported values.</summary>
    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        readonly Subject<T> _reported = new Subject<T>();

        public void Report(T value) => _reported.OnNext(value);

        public IDisposable Subscribe(IObserver<T> observer) => _reported.Subscribe(observer);
    }
}
