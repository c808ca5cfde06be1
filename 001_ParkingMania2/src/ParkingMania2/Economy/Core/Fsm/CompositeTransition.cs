/*
 * Wraps one transition and forwards its states, self-loop flag, event test and coroutine
 * unchanged. Only in FinishEvent does it add anything: once the wrapped transition has finished,
 * it activates the next control transition. Composites can therefore chain steps one after
 * another.
 */
using System.Collections;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Takes its own step and, once that is finished, switches on the next step of the chain.
    /// </summary>
    public class CompositeTransition : ITransition
    {
        private readonly ITransition _transition;
        private readonly IControlTransition _nextTransition;

        public CompositeTransition(ITransition transition, IControlTransition nextTransition)
        {
            _transition = transition;
            _nextTransition = nextTransition;
        }

        public IState InitialState
        {
            get { return _transition.InitialState; }
        }

        public IState TargetState
        {
            get { return _transition.TargetState; }
        }

        public bool SelfLoop
        {
            get { return _transition.SelfLoop; }
        }

        public bool CanProcessEvent(IControlEvent controlEvent)
        {
            return _transition.CanProcessEvent(controlEvent);
        }

        public IEnumerator ProcessEvent(IControlEvent controlEvent)
        {
            return _transition.ProcessEvent(controlEvent);
        }

        public void FinishEvent(IControlEvent controlEvent)
        {
            _transition.FinishEvent(controlEvent);
            // This runs after the wrapped finish, so the next link switches on only once this step
            // is complete. Nothing here ever switches the next link off again.
            _nextTransition.IsActive = true;
        }
    }
}
