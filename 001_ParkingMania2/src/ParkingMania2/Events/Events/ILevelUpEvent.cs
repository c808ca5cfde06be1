/*
 * Game event that carries the level received as an unsigned number.
 */
using ParkingMania2.Economy.Core.Abstract;

namespace ParkingMania2.Events.Events
{
    public interface ILevelUpEvent : IGameEvent
    {
        uint RecievedLevel { get; }
    }
}
