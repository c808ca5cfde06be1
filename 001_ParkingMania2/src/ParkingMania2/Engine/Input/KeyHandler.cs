/*
 * Wraps a callback bound to one key. InputService calls Call with isPressed and a repeat count (0
 * for press or release). The returned bool tells the service whether the key is consumed, so other
 * handlers of that key are skipped for that batch.
 */
using UnityEngine;

namespace ParkingMania2.Engine.Input
{
    public abstract class KeyHandler : InputHandler
    {
        public KeyCode Key { get; private set; }

        public delegate bool SimpleKeyHandlerDelegate(KeyCode key, bool isPressed);
        public delegate bool RepeatedKeyHandlerDelegate(KeyCode key, bool isPressed, int repeatCount);

        /// <summary>
        /// Returns true to consume the key for the current batch.
        /// </summary>
        internal abstract bool Call(bool isPressed, int repeatCount);

        internal KeyHandler(string name, KeyCode key)
            : base(name)
        {
            Key = key;
        }
    }

    internal class SimpleKeyHandler : KeyHandler
    {
        private readonly SimpleKeyHandlerDelegate _simpleAction;

        /// <summary>
        /// Result of the last press or release call. It is reused for every autorepeat that
        /// follows.
        /// </summary>
        private bool _willConsumeFutureRepeats;

        internal SimpleKeyHandler(string name, KeyCode key, SimpleKeyHandlerDelegate simpleAction)
            : base(name, key)
        {
            _simpleAction = simpleAction;
        }

        /// <summary>
        /// The delegate runs only for presses and releases. Autorepeats return the stored result,
        /// so a handler that consumed the press also consumes its repeats without seeing them.
        /// </summary>
        internal override bool Call(bool isPressed, int repeatCount)
        {
            if (repeatCount == 0)
            {
                bool result = _simpleAction(Key, isPressed);
                _willConsumeFutureRepeats = result;
                return result;
            }

            return _willConsumeFutureRepeats;
        }

        public override string ToString()
        {
            return string.Format("SimpleKeyHandler <{0}> Target={1}", Key, _simpleAction.Target);
        }
    }

    internal class RepeatedKeyHandler : KeyHandler
    {
        private readonly RepeatedKeyHandlerDelegate _repeatedAction;

        internal RepeatedKeyHandler(string name, KeyCode key, RepeatedKeyHandlerDelegate repeatedAction)
            : base(name, key)
        {
            _repeatedAction = repeatedAction;
        }

        /// <summary>
        /// Passes every call through, repeats included, and returns the delegate's result as is.
        /// </summary>
        internal override bool Call(bool isPressed, int repeatCount)
        {
            return _repeatedAction(Key, isPressed, repeatCount);
        }

        public override string ToString()
        {
            return string.Format("RepeatedKeyHandler <{0}> Target={1}", Key, _repeatedAction.Target);
        }
    }
}
