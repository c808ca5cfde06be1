using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Moves on an event of type T and enters the target with the given state current in its
    /// nested machine.
    /// </summary>
    public class SetStateTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        private readonly IState _nestedState;

        public SetStateTransition(IState initialState, IState targetState, IState nestedState) : base(initialState, targetState)
        {
            _nestedState = nestedState;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            TargetState.NestedFsm.SetCurrentState(_nestedState);
        }
    }
}
