using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Hands events of type T to the target state, which processes them itself.
    /// </summary>
    public class ProcessEventTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public ProcessEventTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return TargetState is IProcessEventState;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            ((IProcessEventState)TargetState).ProcessEvent(controlEvent);
        }
    }
}
