using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Moves on an event of type T and hands the given event to the target's nested machine once
    /// the target is entered.
    /// </summary>
    public class PushEventTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        private readonly IControlEvent _pushEvent;

        public PushEventTransition(IState initialState, IState targetState, IControlEvent pushEvent) : base(initialState, targetState)
        {
            _pushEvent = pushEvent;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
        }

        public override void FinishTypedEvent(T controlEvent)
        {
            TargetState.NestedFsm.ProcessEvent(_pushEvent);
        }
    }
}
