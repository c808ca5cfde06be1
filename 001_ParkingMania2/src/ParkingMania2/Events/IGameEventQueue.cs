/*
 * Declares a queue of game events. Each query, whether HasEvent, Count, PeekEvent or PopEvent,
 * comes in three forms: unfiltered, by a generic type constrained to IGameEvent, or by a
 * GameEventType value. The GameEventAdded and GameEventRemoved events let observers follow the
 * queue's content.
 */
using System;

namespace ParkingMania2.Events
{
    public interface IGameEventQueue
    {
        event Action<IGameEvent> GameEventAdded;

        event Action<IGameEvent> GameEventRemoved;

        bool HasEvent();

        bool HasEvent<T>() where T : IGameEvent;

        bool HasEvent(GameEventType eventType);

        int Count();

        int Count<T>() where T : IGameEvent;

        int Count(GameEventType eventType);

        IGameEvent PeekEvent();

        T PeekEvent<T>() where T : IGameEvent;

        IGameEvent PeekEvent(GameEventType eventType);

        void AddEvent(IGameEvent gameEvent);

        void PushEvent(IGameEvent gameEvent);

        void RemoveEvent(IGameEvent gameEvent);

        IGameEvent PopEvent();

        T PopEvent<T>() where T : IGameEvent;

        IGameEvent PopEvent(GameEventType eventType);
    }
}
