/*
 * Event carrying a message that TextParameters localizes at construction, with a display time
 * taken from the message length unless one is set explicitly.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.LocalizationSystem;

namespace ParkingMania2.Events.Events
{
    public class ShowMessageEvent : AbstractGameEvent
    {
        public readonly string Message;
        protected float? _duration = null;

        public ShowMessageEvent(string message, Dictionary<string, object> parameters)
            : base(GameEventType.Current)
        {
            Message = TextParameters.LocalizeString(message, parameters);
        }

        public ShowMessageEvent(string message)
            : this(message, null)
        {

        }

        public ShowMessageEvent(string message, GameEventType eventType)
            : base(eventType)
        {
            Message = TextParameters.LocalizeString(message, null);
        }

        public virtual float Duration {
            get {
                // An explicit value takes the place of the length-based one, but both are capped
                // at 5 seconds: a 20-character message gives 1 + 20 × 0.075 = 2.5, and a
                // 60-character one would give 5.5, which is cut to 5.
                return Math.Min(_duration ?? (1f + Message.Length * 0.075f), 5f);
            }
            set {
                _duration = value;
            }
        }
    }
}
