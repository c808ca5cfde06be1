// Small replacement for UniRx, written from the game's calls: the Observable factories and operators, handed on to System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;
using RxSubscribe = System.ObservableExtensions;

namespace UniRx
{
    public static class Observable
    {
        #region Factories

        /// <summary>Runs the action at once on the thread pool (hot); emits Unit when done.</summary>
        public static IObservable<Unit> Start(Action action) => Rx.Select(Rx.Start(action), _ => Unit.Default);

        /// <summary>Runs the function at once on the thread pool (hot); emits its result.</summary>
        public static IObservable<T> Start<T>(Func<T> function) => Rx.Start(function);

        /// <summary>Runs the function at once on the given scheduler (hot); emits its result.</summary>
        public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler) => Rx.Start(function, scheduler.ToRx());

        /// <summary>Emits 0, 1, 2 ... at every Update from the next one on.</summary>
        public static IObservable<long> EveryUpdate() => Rx.Create<long>(observer =>
        {
            long count = 0;
            return MainThreadDispatcher.EveryFrame(() => { observer.OnNext(count++); return true; });
        });

        /// <summary>Once all have completed, emits the last value of each, in argument order.</summary>
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources) =>
            Rx.Select(Rx.Zip(Array.ConvertAll(sources, source => Rx.LastAsync(source))), values => values.ToArray());

        /// <summary>Runs the coroutine on the dispatcher when subscribed; emits Unit when it has ended.</summary>
        internal static IObservable<Unit> FromCoroutine(IEnumerator coroutine) => Rx.Create<Unit>(observer =>
        {
            var cancel = new BooleanDisposable();
            MainThreadDispatcher.StartCoroutine(RunCoroutine(coroutine, observer, cancel));
            return cancel;
        });

        static IEnumerator RunCoroutine(IEnumerator coroutine, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (!cancel.IsDisposed)
            {
                bool more;
                try { more = coroutine.MoveNext(); }
                catch (Exception e) { observer.OnError(e); yield break; }
                if (!more)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    yield break;
                }
                yield return coroutine.Current;
            }
        }

        #endregion

        #region Subscribe

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            RxSubscribe.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            RxSubscribe.Subscribe(source, onNext, onError);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) =>
            RxSubscribe.Subscribe(source, onNext, onCompleted);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            RxSubscribe.Subscribe(source, onNext, onError, onCompleted);

        #endregion

        #region Operators

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);

        /// <summary>The first value that matches, then completes (an error if none came).</summary>
        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.FirstAsync(source, predicate);

        /// <summary>The last value, on completion (an error if none came).</summary>
        public static IObservable<T> Last<T>(this IObservable<T> source) => Rx.LastAsync(source);

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);

        public static IObservable<TR> CombineLatest<T1, T2, TR>(this IObservable<T1> left, IObservable<T2> right, Func<T1, T2, TR> selector) =>
            Rx.CombineLatest(left, right, selector);

        /// <summary>Once each has emitted, the latest value of each, in order, on every new value.</summary>
        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources) => Rx.CombineLatest(sources);

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) => Rx.Merge(sources);

        /// <summary>Fails with a TimeoutException when the next value (or the end) is later than dueTime on the scheduler's clock.</summary>
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) =>
            Rx.Timeout(source, dueTime, scheduler.ToRx());

        #endregion

        #region Main thread and frames

        /// <summary>Delivers every notification on the main thread, at the dispatcher's next Update.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            MainThreadDispatcher.Initialize();
            return Rx.Create<T>(observer =>
            {
                var cancel = new BooleanDisposable();
                Action<Action> post = notify => MainThreadDispatcher.Post(() => { if (!cancel.IsDisposed) notify(); });
                var subscription = source.Subscribe(
                    value => post(() => observer.OnNext(value)),
                    error => post(() => observer.OnError(error)),
                    () => post(observer.OnCompleted));
                return StableCompositeDisposable.Create(cancel, subscription);
            });
        }

        /// <summary>Subscribes on the main thread: at once when already on it, else at the next Update.</summary>
        public static IObservable<T> SubscribeOnMainThread<T>(this IObservable<T> source)
        {
            MainThreadDispatcher.Initialize();
            return Rx.Defer(() => MainThreadDispatcher.IsInMainThread ? source : Rx.SubscribeOn(source, Scheduler.MainThread.ToRx()));
        }

        /// <summary>
        /// Emits the selected value at once and then whenever it differs at a frame's Update; completes
        /// once the source is gone (collected, or a destroyed Unity object).
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector,
            FrameCountType frameCountType = FrameCountType.Update) where TSource : class
        {
            var reference = new WeakReference<TSource>(source);
            return Rx.Create<TProperty>(observer =>
            {
                var comparer = EqualityComparer<TProperty>.Default;
                var hasValue = false;
                var last = default(TProperty);
                Func<bool> check = () =>
                {
                    if (!reference.TryGetTarget(out var target) || target is UnityEngine.Object unityObject && unityObject == null)
                    {
                        observer.OnCompleted();
                        return false;
                    }
                    var value = propertySelector(target);
                    if (!hasValue || !comparer.Equals(last, value))
                    {
                        hasValue = true;
                        last = value;
                        observer.OnNext(value);
                    }
                    return true;
                };
                return check() ? MainThreadDispatcher.EveryFrame(check) : Disposable.Empty;
            });
        }

        /// <summary>Runs the coroutine on the dispatcher now; the instruction tells when it has ended, and disposing it stops it.</summary>
        public static ObservableYieldInstruction<Unit> ToYieldInstruction(this IEnumerator coroutine, bool throwOnError) =>
            new ObservableYieldInstruction<Unit>(FromCoroutine(coroutine), throwOnError);

        /// <summary>Subscribes now; the enumerator, yielded from a coroutine, waits until the source ends (errors are not thrown).</summary>
        public static IEnumerator ToAwaitableEnumerator<T>(this IObservable<T> source) => new ObservableYieldInstruction<T>(source, false);

        /// <summary>
        /// A coroutine on the dispatcher that subscribes and ends with the source, then calls onResult with
        /// the last value, or onError, on the main thread.
        /// </summary>
        public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult, Action<Exception> onError) =>
            MainThreadDispatcher.StartCoroutine(AwaitCoroutine(source, onResult, onError));

        static IEnumerator AwaitCoroutine<T>(IObservable<T> source, Action<T> onResult, Action<Exception> onError)
        {
            var instruction = new ObservableYieldInstruction<T>(source, false);
            while (!instruction.IsDone) yield return null;
            if (instruction.HasError) onError(instruction.Error);
            else if (instruction.HasResult) onResult(instruction.Result);
        }

        #endregion
    }
}
