/*
 * Status-message event that also records which freeride mission type it concerns, passing its kind
 * and message type to the StatusMessageEvent constructor.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Config;

namespace ParkingMania2.Events.Events
{
    public class MissionStatusMessageEvent : StatusMessageEvent
    {
        public readonly FreerideMissionType MissionType;

        public MissionStatusMessageEvent(StatusMessageKind messageKind, string messageType,
                FreerideMissionType missionType)
            : base(messageKind, messageType)
        {
            MissionType = missionType;
        }
    }
}
