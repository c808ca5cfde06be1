/*
 * Message event announcing that an item type was awarded. The event-type constructor passes an
 * empty message and sets Quantity, while the message constructor leaves Quantity at 0. Duration is
 * fixed at 0.5.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;

namespace ParkingMania2.GameEventSystem.Events
{
	public class AwardGameEvent : ShowMessageEvent
    {
        public readonly ItemType ItemType;
        public readonly long Quantity;

        public AwardGameEvent(GameEventType eventType, ItemType itemType, long quantity) : base(string.Empty, eventType)
        {
            ItemType = itemType;
            Quantity = quantity;
        }

        public AwardGameEvent(string message, ItemType itemType) : base(message)
        {
            ItemType = itemType;
        }

        public override float Duration { get { return 0.5f; } }
    }
}
