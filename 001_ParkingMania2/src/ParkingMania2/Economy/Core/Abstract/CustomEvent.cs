/*
 * Lightweight multicast events for zero, one or two arguments that keep listeners in a list and
 * call them in order of subscription. A listener may add or remove listeners while an invocation
 * is running. The shared index is adjusted on removal so no remaining listener is skipped, and
 * added listeners run in the same pass. An exception from one listener is logged and the rest
 * still run.
 */
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Core.Abstract
{
    public class CustomEvent
    {
        /// <summary>
        /// Position of the listener being invoked; after an invocation it stays at the list count
        /// until the next Invoke resets it to 0.
        /// </summary>
        private int index = -1;
        private List<Action> _listners = new List<Action>();

        /// <summary>
        /// Mutates and returns the same instance, so evt += a keeps the existing listeners.
        /// </summary>
        public static CustomEvent operator +(CustomEvent customEvent, Action action)
        {
            customEvent.AddListner(action);
            return customEvent;
        }

        public static CustomEvent operator -(CustomEvent customEvent, Action action)
        {
            customEvent.RemoveListner(action);
            return customEvent;
        }

        public void AddListner(Action action)
        {
            // Monitor locks are reentrant, so a listener running inside Invoke on the same thread
            // can add or remove without deadlock, while other threads wait until the invocation
            // ends.
            lock (_listners)
            {
                // Duplicates are allowed: the same action added twice runs twice, and each removal
                // takes out only the first occurrence.
                _listners.Add(action);
            }
        }

        public void RemoveListner(Action action)
        {
            lock (_listners)
            {
                int i = _listners.IndexOf(action);
                if (i >= 0)
                {
                    // Example: listeners [A, B, C] with B running at index 1. B removes itself,
                    // index drops to 0 and the list becomes [A, C]. The loop's increment then
                    // moves to 1, so C still runs.
                    if (i <= index)
                    {
                        index--;
                    }
                    _listners.RemoveAt(i);
                }
            }
        }

        public void Invoke()
        {
            lock (_listners)
            {
                index = 0;
                // Count is re-read each pass, so listeners appended during invocation are called
                // in the same run.
                while (index < _listners.Count)
                {
                    try
                    {
                        _listners[index]();
                    }
                    catch (Exception e)
                    {
                        TorralioLogger.Exception(e);
                    }
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Same dispatch rules as the parameterless event, passing one argument to each listener.
    /// </summary>
    public class CustomEvent<T>
    {
        private int index = -1;
        private List<Action<T>> _listners = new List<Action<T>>();

        public static CustomEvent<T> operator +(CustomEvent<T> customEvent, Action<T> action)
        {
            customEvent.AddListner(action);
            return customEvent;
        }

        public static CustomEvent<T> operator -(CustomEvent<T> customEvent, Action<T> action)
        {
            customEvent.RemoveListner(action);
            return customEvent;
        }

        /// <summary>
        /// Reads the list without taking the lock.
        /// </summary>
        public bool Contains(Action<T> action)
        {
            return _listners.Contains(action);
        }

        public void AddListner(Action<T> action)
        {
            lock (_listners)
            {
                _listners.Add(action);
            }
        }

        public void RemoveListner(Action<T> action)
        {
            lock (_listners)
            {
                int i = _listners.IndexOf(action);
                if (i >= 0)
                {
                    if (i <= index)
                    {
                        index--;
                    }
                    _listners.RemoveAt(i);
                }
            }
        }

        public void Invoke(T arg)
        {
            lock (_listners)
            {
                index = 0;
                while (index < _listners.Count)
                {
                    try
                    {
                        _listners[index](arg);
                    }
                    catch (Exception e)
                    {
                        TorralioLogger.Exception(e);
                    }
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Same rules, with two arguments passed to each listener.
    /// </summary>
    public class CustomEvent<T1, T2>
    {
        private int index = -1;
        private List<Action<T1, T2>> _listners = new List<Action<T1, T2>>();

        public static CustomEvent<T1, T2> operator +(CustomEvent<T1, T2> customEvent, Action<T1, T2> action)
        {
            customEvent.AddListner(action);
            return customEvent;
        }

        public static CustomEvent<T1, T2> operator -(CustomEvent<T1, T2> customEvent, Action<T1, T2> action)
        {
            customEvent.RemoveListner(action);
            return customEvent;
        }

        public bool Contains(Action<T1, T2> action)
        {
            return _listners.Contains(action);
        }

        public void AddListner(Action<T1, T2> action)
        {
            lock (_listners)
            {
                _listners.Add(action);
            }
        }

        public void RemoveListner(Action<T1, T2> action)
        {
            lock (_listners)
            {
                int i = _listners.IndexOf(action);
                if (i >= 0)
                {
                    if (i <= index)
                    {
                        index--;
                    }
                    _listners.RemoveAt(i);
                }
            }
        }

        public void Invoke(T1 arg1, T2 arg2)
        {
            lock (_listners)
            {
                index = 0;
                while (index < _listners.Count)
                {
                    try
                    {
                        _listners[index](arg1, arg2);
                    }
                    catch (Exception e)
                    {
                        TorralioLogger.Exception(e);
                    }
                    index++;
                }
            }
        }
    }
}
