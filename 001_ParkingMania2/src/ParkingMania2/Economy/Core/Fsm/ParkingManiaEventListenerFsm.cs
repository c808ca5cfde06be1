using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// The root machine. Each frame it takes the queued control events, oldest first, and hands
    /// them down the tree; none is taken while a transition is running. A back click is handled as
    /// a return. While a tutorial is active each event is also handed down wrapped in an
    /// InTutorialControlEvent, which is what moves the tutorial steps.
    /// </summary>
    public class ParkingManiaEventListenerFsm : AbstractFiniteStateMachine
    {
        public override void Update()
        {
            base.Update();

            IGameEventQueue eventQueue = GameEventSystem.Instance.EventQueue;
            IGameEvent gameEvent;
            while (!InTransition && (gameEvent = eventQueue.PeekEvent(GameEventType.Control)) != null)
            {
                eventQueue.RemoveEvent(gameEvent);
                IControlEvent controlEvent = gameEvent as IControlEvent;
                if (controlEvent == null)
                    continue;

                if (controlEvent is BackButtonClickEvent)
                    ProcessReturn(controlEvent);
                else
                    ProcessEvent(controlEvent);

                if (!(controlEvent is InTutorialControlEvent) && IsTutorialActive())
                    ProcessEvent(new InTutorialControlEvent(controlEvent));
            }
        }

        private static bool IsTutorialActive()
        {
            return PlayerManager.Instance != null && PlayerManager.Instance.Player != null &&
                   PlayerManager.Instance.Player.IsInTutorial;
        }
    }
}
