// Stand-in for the AWS SDK for Unity: hands service callbacks to the main thread, through a
// component on the object given to AttachToGameObject (next frame), or at once without one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Amazon
{
    public static class UnityInitializer
    {
        private static MainThreadDispatcher _dispatcher;

        public static void AttachToGameObject(GameObject gameObject)
        {
            if (_dispatcher == null)
                _dispatcher = gameObject.AddComponent<MainThreadDispatcher>();
        }

        internal static void RunOnMainThread(Action action)
        {
            if (_dispatcher == null)
                action();
            else
                _dispatcher.Queue.Enqueue(action);
        }

        internal sealed class MainThreadDispatcher : MonoBehaviour
        {
            public readonly Queue<Action> Queue = new Queue<Action>();

            private void Update()
            {
                for (int count = Queue.Count; count > 0; count--)
                    Queue.Dequeue()();
            }
        }
    }
}
