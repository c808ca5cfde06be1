/*
 * Deserialized status message row: its kind and level are parsed from text on every read, while
 * the message type is passed through unchanged.
 */
using FullSerializer;

namespace ParkingMania2.Economy.Config
{
    [fsObject]
    public struct StatusMessageInfo
    {
        public string message_kind;
        public string level;
        public string message_type;

        public StatusMessageKind MessageKind
        {
            // Unknown or empty kinds map to None.
            get { return ParseHelper.ParseEnumValue(this.message_kind, StatusMessageKind.None); }
        }

        public float Level
        {
            get { return ParseHelper.ParseFloat(this.level); }
        }

        public string MessageType
        {
            get { return this.message_type; }
        }
    }
}
