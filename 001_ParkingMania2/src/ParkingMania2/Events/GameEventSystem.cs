/*
 * Process-wide holder of a single event queue, created on the first read of Instance; AddEvent
 * forwards to that queue, and EventQueue exposes it for peeking and popping.
 */
namespace ParkingMania2.Events
{
    public class GameEventSystem
    {
        private static GameEventSystem _instance;
        private IGameEventQueue _eventQueue;

        private GameEventSystem()
        {
            _eventQueue = new GameEventQueue();
        }

        public static GameEventSystem Instance
        {
            get
            {
                // Created lazily, so the queue exists only after the first Instance read.
                if (_instance == null)
                    _instance = new GameEventSystem();
                return _instance;
            }
        }

        public IGameEventQueue EventQueue
        {
            get
            {
                return _eventQueue;
            }
        }

        public void AddEvent(IGameEvent gameEvent)
        {
            _eventQueue.AddEvent(gameEvent);
        }
    }
}
