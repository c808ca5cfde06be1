using System.Collections;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A transition taken by control events of type T. Its work runs at once when it starts; the
    /// finishing work runs after the machine has changed state.
    /// </summary>
    public abstract class AbstractTypedTransition<T> : AbstractTransition where T : IControlEvent
    {
        protected AbstractTypedTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessEvent(IControlEvent controlEvent)
        {
            return controlEvent is T && CanProcessTypedEvent((T)controlEvent);
        }

        public override IEnumerator ProcessEvent(IControlEvent controlEvent)
        {
            ProcessTypedEvent((T)controlEvent);
            yield break;
        }

        public override void FinishEvent(IControlEvent controlEvent)
        {
            FinishTypedEvent((T)controlEvent);
        }

        public abstract bool CanProcessTypedEvent(T controlEvent);

        public abstract void ProcessTypedEvent(T controlEvent);

        public virtual void FinishTypedEvent(T controlEvent)
        {
        }
    }
}
