using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Moves on every event of type T and does nothing else.
    /// </summary>
    public class EmptyTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public EmptyTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
        }
    }
}
