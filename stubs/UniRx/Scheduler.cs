// Small replacement for UniRx, written from the game's calls: the main-thread schedulers, also usable by the System.Reactive operators.
using System;
using System.Reactive.Disposables;
using UnityEngine;
using RxScheduler = System.Reactive.Concurrency.IScheduler;

namespace UniRx
{
    public static class Scheduler
    {
        /// <summary>Main thread; delays in game time (Time.time).</summary>
        public static readonly IScheduler MainThread = new MainThreadScheduler(() => Time.time);

        /// <summary>Main thread; delays in wall-clock time (DateTime.UtcNow), whatever the frame rate.</summary>
        public static readonly IScheduler MainThreadDateTimeUtc = new MainThreadScheduler(null);

        /// <summary>Main thread; delays in the time of rendered frames, unaffected by timeScale.</summary>
        public static readonly IScheduler MainThreadRenderedFrameTimeBased = new MainThreadScheduler(() => Time.unscaledTime);

        internal static RxScheduler ToRx(this IScheduler scheduler) => (RxScheduler)scheduler;
    }

    /// <summary>
    /// Runs work on the MainThreadDispatcher: at once-due work at its next Update, delayed work at the
    /// first Update after the delay has passed on its clock (seconds), or on the wall clock when none.
    /// </summary>
    internal sealed class MainThreadScheduler : IScheduler, RxScheduler
    {
        readonly Func<float> _clock;

        public MainThreadScheduler(Func<float> clock)
        {
            _clock = clock;
        }

        public DateTimeOffset Now => DateTimeOffset.UtcNow;

        public IDisposable Schedule(Action action) => Schedule(TimeSpan.Zero, action);

        public IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            if (dueTime <= TimeSpan.Zero)
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.Post(() => { if (!cancel.IsDisposed) action(); });
                return cancel;
            }
            if (_clock == null)
            {
                var at = DateTime.UtcNow + dueTime;
                return MainThreadDispatcher.PostWhen(() => DateTime.UtcNow >= at, action);
            }
            var due = _clock() + (float)dueTime.TotalSeconds;
            return MainThreadDispatcher.PostWhen(() => _clock() >= due, action);
        }

        public IDisposable Schedule<TState>(TState state, Func<RxScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<RxScheduler, TState, IDisposable> action)
        {
            var inner = new SingleAssignmentDisposable();
            var timer = Schedule(dueTime, () => inner.Disposable = action(this, state));
            return StableCompositeDisposable.Create(timer, inner);
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<RxScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);
    }
}
