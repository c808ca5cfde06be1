/*
 * Game event that exposes the IPurchasable object that was bought.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Events.Events
{
    public interface IPurchasedObjectEvent : IGameEvent
    {
        IPurchasable PruchasedObject { get; }
    }
}
