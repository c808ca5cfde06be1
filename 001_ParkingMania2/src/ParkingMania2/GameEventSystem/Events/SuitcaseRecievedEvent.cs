/*
 * Show-message event that also carries the award received, built through the message-only
 * constructor with no text parameters.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Events.Events;

namespace ParkingMania2.GameEventSystem.Events
{
    public class SuitcaseRecievedEvent : ShowMessageEvent
    {
        public IAward Award;

        public SuitcaseRecievedEvent(IAward award, string message)
            : base(message)
        {
            Award = award;
        }
    }
}
