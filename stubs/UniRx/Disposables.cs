// Small replacement for UniRx, written from the game's calls: CompositeDisposable, SerialDisposable and AddTo.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    /// <summary>Disposes everything added to it; what is added after that is disposed at once.</summary>
    public sealed class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> _items;
        bool _disposed;

        public CompositeDisposable() { _items = new List<IDisposable>(); }

        public CompositeDisposable(int capacity) { _items = new List<IDisposable>(capacity); }

        public int Count { get { lock (_items) return _items.Count; } }

        public bool IsDisposed => _disposed;

        /// <summary>
        /// Unlike UniRx, which throws ArgumentNullException when the item is null, this stub has no
        /// null check: before disposal a null item goes into the list.
        /// </summary>
        public void Add(IDisposable item)
        {
            lock (_items)
            {
                if (!_disposed)
                {
                    _items.Add(item);
                    return;
                }
            }
            item.Dispose();
        }

        /// <summary>Disposes and removes the items; later additions are kept again.</summary>
        public void Clear()
        {
            IDisposable[] items;
            lock (_items)
            {
                items = _items.ToArray();
                _items.Clear();
            }
            foreach (var item in items) item.Dispose();
        }

        public void Dispose()
        {
            lock (_items) _disposed = true;
            Clear();
        }
    }

    /// <summary>Holds one disposable; setting another disposes the previous one.</summary>
    public sealed class SerialDisposable : IDisposable
    {
        IDisposable _current;
        bool _disposed;

        public IDisposable Disposable
        {
            get => _current;
            set
            {
                IDisposable old;
                lock (this)
                {
                    old = _current;
                    if (!_disposed) _current = value;
                }
                old?.Dispose();
                if (_disposed) value?.Dispose();
            }
        }

        public void Dispose()
        {
            IDisposable old;
            lock (this)
            {
                _disposed = true;
                old = _current;
                _current = null;
            }
            old?.Dispose();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposed when the GameObject is destroyed (at once when it is already gone).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }
}
