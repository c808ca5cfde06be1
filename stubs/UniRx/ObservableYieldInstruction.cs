// Small replacement for UniRx, written from the game's calls: an observable as a coroutine yield instruction.
using System;
using System.Collections;

namespace UniRx
{
    /// <summary>
    /// Subscribes at once and keeps the last value; yielded from a coroutine it waits until the source
    /// ends, then throws its error if asked to. Disposing it unsubscribes.
    /// </summary>
    public class ObservableYieldInstruction<T> : IEnumerator, IDisposable
    {
        readonly bool _throwOnError;
        readonly IDisposable _subscription;
        volatile bool _isDone;

        public ObservableYieldInstruction(IObservable<T> source, bool throwOnError)
        {
            _throwOnError = throwOnError;
            _subscription = source.Subscribe(
                value => { Result = value; HasResult = true; },
                error => { Error = error; HasError = true; _isDone = true; },
                () => _isDone = true);
        }

        public bool IsDone => _isDone;
        public bool HasResult { get; private set; }
        public T Result { get; private set; }
        public bool HasError { get; private set; }
        public Exception Error { get; private set; }

        object IEnumerator.Current => null;

        public bool MoveNext()
        {
            if (!_isDone) return true;
            if (HasError && _throwOnError) throw Error;
            return false;
        }

        void IEnumerator.Reset() { }

        public void Dispose() => _subscription.Dispose();
    }
}
