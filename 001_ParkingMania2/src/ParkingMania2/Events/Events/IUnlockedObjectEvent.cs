/*
 * Game event that exposes the ILockable object that was unlocked.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Events.Events
{
    public interface IUnlockedObjectEvent : IGameEvent
    {
        ILockable UnlockedObject { get; }
    }
}
