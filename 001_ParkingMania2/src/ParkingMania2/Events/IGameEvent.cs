/*
 * A game event has a type and a state, and it raises StateChanged with itself and the new state.
 */
using System;

namespace ParkingMania2.Events
{
    public interface IGameEvent
    {
        event Action<IGameEvent, GameEventState> StateChanged;

        GameEventType EventType { get; }

        GameEventState State { get; }
    }
}
