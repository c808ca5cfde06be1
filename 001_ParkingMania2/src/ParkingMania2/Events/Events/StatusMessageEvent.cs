/*
 * Event tagged with a message kind and a message type string; its constructors chain so that
 * values not passed default to GameEventType.StatusMessage and GameEventState.New.
 */
using ParkingMania2.Economy.Config;

namespace ParkingMania2.Events.Events
{
    public class StatusMessageEvent : AbstractGameEvent
    {
        public readonly string MessageType;
        public readonly StatusMessageKind MessageKind;

        public StatusMessageEvent(StatusMessageKind messageKind, string messageType)
            : this(GameEventType.StatusMessage, messageKind, messageType)
        {
        }

        public StatusMessageEvent(GameEventType eventType, StatusMessageKind messageKind, string messageType)
            : this(eventType, GameEventState.New, messageKind, messageType)
        {
        }

        /// <summary>
        /// Only this constructor calls the base, so every overload ends here.
        /// </summary>
        public StatusMessageEvent(GameEventType eventType, GameEventState state, StatusMessageKind messageKind, string messageType)
            : base(eventType, state)
        {
            MessageKind = messageKind;
            MessageType = messageType;
        }
    }
}
