/*
 * Message event recording whether a mission ended completed. It carries no text, passes an empty
 * message to its base and uses a fixed Duration of 0.5.
 */
using ParkingMania2.Events;
using ParkingMania2.Events.Events;

namespace ParkingMania2.GameEventSystem.Events
{
	public class MissionFinishEvent : ShowMessageEvent
    {
        public readonly bool Completed;

        public MissionFinishEvent(bool completed) : base(string.Empty)
        {
            Completed = completed;
        }

        public MissionFinishEvent(GameEventType eventType, bool completed) : base(string.Empty, eventType)
        {
            Completed = completed;
        }

        public override float Duration { get { return 0.5f; } }
    }
}
