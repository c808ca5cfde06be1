/*
 * Dispatches keyboard input to handlers registered per key. Each Update polls only keys that have
 * at least one handler and compares them with the keys held since earlier frames. It then calls
 * handlers in two batches: first releases (isPressed false, repeat 0), then autorepeats for keys
 * held at least 500 ms together with new presses (isPressed true). Within a batch, once a handler
 * for a key returns true, the remaining calls for that key are skipped. Working collections are
 * fields that are cleared after each use, so a frame adds to existing lists rather than building
 * new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using KeyCode = UnityEngine.KeyCode;

namespace ParkingMania2.Engine.Input
{
    public class InputService : MonoBehaviour
    {

        /// <summary>
        /// Registration order decides which handler of a key is asked first.
        /// </summary>
        private readonly List<KeyHandler> _keyHandlers = new List<KeyHandler>();
        /// <summary>
        /// Holds at most one entry per key, with the real time the press was first seen.
        /// </summary>
        private readonly List<PressedKey> _pressedKeys = new List<PressedKey>();
        /// <summary>
        /// Distinct keys of _keyHandlers. It is rebuilt on every add or remove.
        /// </summary>
        private readonly List<KeyCode> _trackedKeys = new List<KeyCode>();

        /// <summary>
        /// Updated only when an autorepeat pass gets past its early returns. The time since then is
        /// the frame window ShouldFire tests against.
        /// </summary>
        private TimeSpan _prevRealTime;

        private readonly HashSet<KeyCode> _newPressedKeys = new HashSet<KeyCode>(KeysComparer.Instance);
        private readonly List<HandlerCall> _handlersToCall = new List<HandlerCall>(4);
        private readonly HashSet<KeyCode> _keysToRelease = new HashSet<KeyCode>(KeysComparer.Instance);
        private readonly HashSet<KeyCode> _keysToPress = new HashSet<KeyCode>(KeysComparer.Instance);
        /// <summary>
        /// Keys already consumed in the current batch.
        /// </summary>
        private List<KeyCode> _handledKeys = new List<KeyCode>(4);

        /// <summary>
        /// A RepeatCount of 0 marks a press or release. A value of 1 or more is the autorepeat
        /// index.
        /// </summary>
        private struct HandlerCall
        {
            public KeyHandler Handler;
            public int RepeatCount;

            public HandlerCall(KeyHandler handler, int repeatCount)
            {
                Handler = handler;
                RepeatCount = repeatCount;
            }
        }

        /// <summary>
        /// Equality and hash by the enum's integer value, shared by the three key sets.
        /// </summary>
        public class KeysComparer : IEqualityComparer<KeyCode>
        {
            private static KeysComparer _instance;

            public static KeysComparer Instance
            {
                get
                {
                    return _instance ?? (_instance = new KeysComparer());
                }
            }

            // IEqualityComparer<KeyCode> implementation
            public bool Equals(KeyCode x, KeyCode y)
            {
                return x == y;
            }

            public int GetHashCode(KeyCode obj)
            {
                return (int)obj;
            }
        }

        private struct PressedKey
        {
            public static readonly TimeSpan HOLD_TIME = TimeSpan.FromMilliseconds(500);
            public static readonly TimeSpan REPEAT_PERIOD = TimeSpan.FromMilliseconds(50);

            public KeyCode Key;
            public TimeSpan StartTime;

            public PressedKey(KeyCode key)
            {
                Key = key;
                StartTime = TimeSpan.FromSeconds(Time.realtimeSinceStartup);
            }

            /// <summary>
            /// Fires when a 50 ms repeat boundary after the first 500 ms fell inside the last
            /// frame. Example: held 612 ms with a 16 ms frame gives an offset of 112 ms. 112 mod 50
            /// = 12 &lt; 16, so it fires with repeatCount 112/50 + 1 = 3. A frame longer than 50 ms
            /// still fires only once, with the latest count.
            /// </summary>
            public bool ShouldFire(TimeSpan realTime, TimeSpan frameTime, out int repeatCount)
            {
                repeatCount = 0;

                TimeSpan pressedTime = realTime - StartTime;
                if (pressedTime < HOLD_TIME)
                {
                    return false;
                }

                TimeSpan pressedTimeAutorepeated = pressedTime - HOLD_TIME;
                long ticksAutorepeated = pressedTimeAutorepeated.Ticks % REPEAT_PERIOD.Ticks;
                repeatCount = (int)(pressedTimeAutorepeated.Ticks / REPEAT_PERIOD.Ticks) + 1;
                return ticksAutorepeated < frameTime.Ticks;
            }
        }

        private void Awake()
        {
        }

        // -------------------------------------------------------------------
        // Public API

        public InputHandler AddHandler(string name, KeyCode key, KeyHandler.SimpleKeyHandlerDelegate action)
        {
            // A simple handler's delegate sees only presses and releases. SimpleKeyHandler answers
            // repeats on its own.
            KeyHandler handler = new SimpleKeyHandler(name, key, action);
            AddHandler(handler);
            return handler;
        }

        /// <summary>
        /// This delegate is called for presses, releases and every autorepeat, with the count.
        /// </summary>
        public InputHandler AddHandler(string name, KeyCode key, KeyHandler.RepeatedKeyHandlerDelegate action)
        {
            KeyHandler handler = new RepeatedKeyHandler(name, key, action);
            AddHandler(handler);
            return handler;
        }

        private void AddHandler(KeyHandler handler)
        {
            _keyHandlers.Add(handler);
            UpdateTrackedKeys();
        }

        /// <summary>
        /// Linear Contains is used, so each key is added once no matter how many handlers share it.
        /// </summary>
        private void UpdateTrackedKeys()
        {
            _trackedKeys.Clear();
            foreach (KeyHandler handler in _keyHandlers)
            {
                KeyCode key = handler.Key;
                if (!_trackedKeys.Contains(key))
                {
                    _trackedKeys.Add(key);
                }
            }
        }

        /// <summary>
        /// Removes every handler with that name, which may be several or none.
        /// </summary>
        public void RemoveHandler(string name)
        {
            _keyHandlers.RemoveAll((handler) => handler.Name == name);
            UpdateTrackedKeys();
        }

        /// <summary>
        /// An InputHandler that is not a KeyHandler is ignored.
        /// </summary>
        public void RemoveHandler(InputHandler handler)
        {
            var keyHandler = handler as KeyHandler;
            if (keyHandler != null)
            {
                _keyHandlers.Remove(keyHandler);
                UpdateTrackedKeys();
            }
        }

        /// <summary>
        /// Returns the first match in registration order. A null or empty name gives null.
        /// </summary>
        public InputHandler GetHandler(string name)
        {
            return string.IsNullOrEmpty(name) ? null : _keyHandlers.FirstOrDefault((handler) => handler.Name == name);
        }

        // -------------------------------------------------------------------
        // Update

        private void Update()
        {
            _ProcessKeys();
        }

        private void _ProcessKeys()
        {
            // 1. process pressed keys
            _newPressedKeys.Clear();
            // Keys without handlers are never polled, so they never enter _pressedKeys.
            foreach (KeyCode trackedKey in _trackedKeys)
            {
                if (UnityEngine.Input.GetKey(trackedKey))
                {
                    _newPressedKeys.Add(trackedKey);
                }
            }

            // 2. resolve depressed keys
            foreach (PressedKey pressedKey in _pressedKeys)
            {
                KeyCode key = pressedKey.Key;
                // A key whose last handler was removed while held stops being tracked. It is
                // released here, but no handler remains to be called.
                if (!_newPressedKeys.Contains(key))
                {
                    _keysToRelease.Add(key);
                }
            }

            // 3. resolved pressed keys
            foreach (KeyCode newPressedKey in _newPressedKeys)
            {
                var found = false;
                foreach (PressedKey pressedKey in _pressedKeys)
                {
                    if (pressedKey.Key == newPressedKey)
                    {
                        found = true;
                        break;
                    }
                }

                // Only keys absent from _pressedKeys count as new. A held key is not pressed
                // again.
                if (!found)
                {
                    _keysToPress.Add(newPressedKey);
                }
            }

            // 4. Call released key handlers
            foreach (KeyCode released in _keysToRelease)
            {
                // find released handlers
                foreach (KeyHandler handler in _keyHandlers)
                {
                    if (handler.Key == released)
                    {
                        _handlersToCall.Add(new HandlerCall(handler, 0));
                    }
                }

                // update pressed keys
                for (int i = 0; i < _pressedKeys.Count; i++)
                {
                    // One removal is enough because _pressedKeys has at most one entry per key.
                    if (_pressedKeys[i].Key == released)
                    {
                        _pressedKeys.RemoveAt(i);
                        break;
                    }
                }
            }
            _keysToRelease.Clear();
            // Releases are delivered before any press or repeat of the same frame.
            _CallKeyHandlers(false);

            // 5. Perform autorepeats
            _AutorepeatPressedKeys();

            // 6. Call pressed key handlers
            foreach (KeyCode justPressed in _keysToPress)
            {
                // find pressed handlers
                foreach (KeyHandler handler in _keyHandlers)
                {
                    if (handler.Key == justPressed)
                    {
                        _handlersToCall.Add(new HandlerCall(handler, 0));
                    }
                }

                // update pressed keys
                _pressedKeys.Add(new PressedKey(justPressed));
            }
            _keysToPress.Clear();

            // Autorepeat and new-press calls share this batch. A new key joins _pressedKeys only
            // after the autorepeat pass, so its hold timer starts now and it cannot repeat in its
            // first frame.
            _CallKeyHandlers(true);
        }

        private void _AutorepeatPressedKeys()
        {
            // No autorepeat on mobile platforms. Only presses and releases are delivered there.
            if (Application.isMobilePlatform)
            {
                return;
            }

            if (_pressedKeys.Count == 0)
            {
                return;
            }

            // find scheduled autorepeating keys
            TimeSpan time = TimeSpan.FromSeconds(Time.realtimeSinceStartup);
            // With a stale _prevRealTime the window can be long, but ShouldFire stays false for
            // the first 500 ms of any hold.
            TimeSpan frameTime = time - _prevRealTime;
            for (int i = 0; i < _pressedKeys.Count; i++)
            {
                PressedKey pressedKey = _pressedKeys[i];
                int repeatCount;
                if (pressedKey.ShouldFire(time, frameTime, out repeatCount))
                {
                    // find autorepeating handlers
                    foreach (KeyHandler handler in _keyHandlers)
                    {
                        KeyCode key = pressedKey.Key;
                        if (handler.Key == key)
                        {
                            _handlersToCall.Add(new HandlerCall(handler, repeatCount));
                        }
                    }
                }
            }
            _prevRealTime = time;
        }

        /// <summary>
        /// Calls are made in the order they were added.
        /// </summary>
        private void _CallKeyHandlers(bool isPressed)
        {
            foreach (HandlerCall call in _handlersToCall)
            {
                KeyHandler handler = call.Handler;
                // duplicated (e.g. simultaneous A+Shift+Ctrl) keys is not allowed
                if (!_handledKeys.Contains(handler.Key))
                {
                    // handler is called only once for each key
                    if (handler.Call(isPressed, call.RepeatCount))
                    {
                        // A false result lets the next handler of the same key try. A true result
                        // blocks the rest of this batch for that key.
                        _handledKeys.Add(handler.Key);
                    }
                }
            }
            // Consumption is per batch, so a handler that returned true on release does not block
            // presses.
            _handledKeys.Clear();
            _handlersToCall.Clear();
        }
    }
}
