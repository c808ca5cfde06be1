/*
 * Handles a game event; the generic form takes a specific IGameEvent subtype directly, with no
 * cast.
 */
namespace ParkingMania2.Events
{
    public interface IGameEventProcessor
    {
        void ProcessGameEvent(IGameEvent gameEvent);
    }

    public interface IGameEventProcessor<T> where T : IGameEvent
    {
        void ProcessGameEvent(T gameEvent);
    }
}
