/*
 * Base for transitions whose start and end states are fixed when the object is built. It stores
 * both states and derives SelfLoop from them. Subclasses decide which events match, run the event
 * coroutine and do the finishing step.
 */
using System.Collections;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A transition between two fixed states.
    /// </summary>
    public abstract class AbstractTransition : ITransition
    {
        private readonly IState _initialState;
        private readonly IState _targetState;

        protected AbstractTransition(IState initialState, IState targetState)
        {
            _initialState = initialState;
            _targetState = targetState;
        }

        public IState InitialState
        {
            get { return _initialState; }
        }

        public IState TargetState
        {
            get { return _targetState; }
        }

        public bool SelfLoop
        {
            // Interface operands compare by reference, so this is true only when the same state
            // object was given for both ends, as EnableRestartMissionTransision does.
            get { return _initialState == _targetState; }
        }

        public abstract bool CanProcessEvent(IControlEvent controlEvent);

        public abstract IEnumerator ProcessEvent(IControlEvent controlEvent);

        public abstract void FinishEvent(IControlEvent controlEvent);
    }
}
