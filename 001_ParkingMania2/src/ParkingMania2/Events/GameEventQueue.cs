/*
 * Ordered list of game events that callers peek at, count and pop from the front, by runtime type
 * or by GameEventType; each filtered lookup returns the earliest matching event. Listeners hear of
 * additions and removals through GameEventAdded and GameEventRemoved. Pushed events also leave the
 * queue by themselves once they report the Viewed state, so an event can disappear without any pop
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Events
{
    public class GameEventQueue : IGameEventQueue
    {
        private  List<IGameEvent> _eventQueue;

        public event Action<IGameEvent> GameEventAdded;
        public event Action<IGameEvent> GameEventRemoved;

        public GameEventQueue() : this(new List<IGameEvent>())
        {
        }

        /// <summary>
        /// The given list becomes the queue's storage as it is; events already in it are not
        /// subscribed to StateChanged, so only pushed events remove themselves on Viewed.
        /// </summary>
        public GameEventQueue(List<IGameEvent> eventQueue)
        {
            _eventQueue = eventQueue;
        }

        public bool HasEvent()
        {
            return _eventQueue.Count > 0;
        }

        public bool HasEvent<T>() where T : IGameEvent
        {
            return PeekEvent<T>() != null;
        }

        public bool HasEvent(GameEventType eventType)
        {
            return PeekEvent(eventType) != null;
        }

        public int Count()
        {
            return _eventQueue.Count;
        }

        public int Count<T>() where T : IGameEvent
        {
            // Type tests also match subclasses, so Count<StatusMessageEvent> also counts
            // MissionStatusMessageEvent instances.
            return _eventQueue.Count(e => e is T);
        }

        public int Count(GameEventType eventType)
        {
            return _eventQueue.Count(e => e.EventType == eventType);
        }

        public IGameEvent PeekEvent()
        {
            return _eventQueue.Count > 0 ? _eventQueue[0] : null;
        }

        public T PeekEvent<T>() where T : IGameEvent
        {
            return (T)_eventQueue.FirstOrDefault(x => x is T);
        }

        public IGameEvent PeekEvent(GameEventType eventType)
        {
            return _eventQueue.FirstOrDefault(x => x.EventType == eventType);
        }

        public void AddEvent(IGameEvent gameEvent)
        {
            PushEvent(gameEvent);
        }

        public void PushEvent(IGameEvent gameEvent)
        {
            _eventQueue.Add(gameEvent);
            gameEvent.StateChanged += OnEventStateChanged;

            if (GameEventAdded != null)
                GameEventAdded(gameEvent);
        }

        public void RemoveEvent(IGameEvent gameEvent)
        {
            // Listeners are notified before the event leaves the list, so they can still find it
            // in the queue; the notification fires whether or not the event is present.
            if (GameEventRemoved != null)
                GameEventRemoved(gameEvent);
            _eventQueue.Remove(gameEvent);
        }

        public IGameEvent PopEvent()
        {
            IGameEvent gameEvent = PeekEvent();
            RemoveEvent(gameEvent);

            return gameEvent;
        }

        public T PopEvent<T>() where T:IGameEvent
        {
            T gameEvent = PeekEvent<T>();
            RemoveEvent(gameEvent);

            return gameEvent;
        }

        public IGameEvent PopEvent(GameEventType eventType)
        {
            IGameEvent gameEvent = PeekEvent(eventType);
            RemoveEvent(gameEvent);

            return gameEvent;
        }

        private void OnEventStateChanged(IGameEvent gameEvent, GameEventState eventState)
        {
            if (eventState == GameEventState.Viewed)
                RemoveEvent(gameEvent);
        }

    }
}
