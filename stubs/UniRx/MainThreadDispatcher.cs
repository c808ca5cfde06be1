// Small replacement for UniRx, written from the game's calls: the main-thread pump, a hidden MonoBehaviour run by the engine's player loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Runs work posted from any thread, due timers and per-frame callbacks in its Update, on the
    /// thread that runs the player loop, and hosts the coroutines UniRx starts.
    /// </summary>
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        sealed class Timer
        {
            public Func<bool> Due;
            public Action Action;
        }

        static MainThreadDispatcher _instance;
        static int _mainThreadId = -1;
        static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        static readonly List<Timer> _timers = new List<Timer>();
        static readonly List<Func<bool>> _everyFrame = new List<Func<bool>>();

        public static bool IsInMainThread => _mainThreadId == -1 || Thread.CurrentThread.ManagedThreadId == _mainThreadId;

        /// <summary>Creates the dispatcher object once (again after it was destroyed), on the main thread only.</summary>
        public static void Initialize()
        {
            if (!IsInMainThread || (object)_instance != null && _instance != null) return;
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            var go = new GameObject("MainThreadDispatcher");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<MainThreadDispatcher>();
        }

        /// <summary>Runs the action at the dispatcher's next Update.</summary>
        public static void Post(Action action)
        {
            _posted.Enqueue(action);
            Initialize();
        }

        /// <summary>Runs the action at the first Update in which due() holds; disposing the result cancels it.</summary>
        internal static IDisposable PostWhen(Func<bool> due, Action action)
        {
            var timer = new Timer { Due = due, Action = action };
            lock (_timers) _timers.Add(timer);
            Initialize();
            return new Cancel(() => { lock (_timers) _timers.Remove(timer); });
        }

        /// <summary>Calls tick every Update until it returns false or the result is disposed.</summary>
        internal static IDisposable EveryFrame(Func<bool> tick)
        {
            lock (_everyFrame) _everyFrame.Add(tick);
            Initialize();
            return new Cancel(() => { lock (_everyFrame) _everyFrame.Remove(tick); });
        }

        public static new Coroutine StartCoroutine(IEnumerator routine)
        {
            Initialize();
            return ((MonoBehaviour)_instance).StartCoroutine(routine);
        }

        void Awake()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        void Update()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            // Only what is queued now; work posted while running waits for the next frame.
            for (var n = _posted.Count; n > 0 && _posted.TryDequeue(out var action); n--)
                Run(action);

            List<Timer> due;
            lock (_timers)
            {
                due = _timers.FindAll(t => t.Due());
                _timers.RemoveAll(due.Contains);
            }
            foreach (var timer in due) Run(timer.Action);

            Func<bool>[] ticks;
            lock (_everyFrame) ticks = _everyFrame.ToArray();
            foreach (var tick in ticks)
            {
                var keep = false;
                Run(() => keep = tick());
                if (!keep) lock (_everyFrame) _everyFrame.Remove(tick);
            }
        }

        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        sealed class Cancel : IDisposable
        {
            Action _dispose;
            public Cancel(Action dispose) { _dispose = dispose; }
            public void Dispose() => Interlocked.Exchange(ref _dispose, null)?.Invoke();
        }
    }
}
