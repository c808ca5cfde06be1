/*
 * Event carrying a zone name, created with GameEventType.Current.
 */
namespace ParkingMania2.Events.Events
{
    public class ZoneChangedEvent : AbstractGameEvent
    {
        public readonly string Zone;

        public ZoneChangedEvent(string zone) : base(GameEventType.Current)
        {
            Zone = zone;
        }
    }
}
