using System.Collections;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A transition that is off until something switches it on, and that switches itself off
    /// again once taken. Used for the later steps of a chain, which a CompositeTransition switches
    /// on after its own step.
    /// </summary>
    public class ControlTransition : IControlTransition
    {
        private readonly ITransition _transition;

        public ControlTransition(ITransition transition)
        {
            _transition = transition;
        }

        public bool IsActive { get; set; }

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
            return IsActive && _transition.CanProcessEvent(controlEvent);
        }

        public IEnumerator ProcessEvent(IControlEvent controlEvent)
        {
            IsActive = false;
            return _transition.ProcessEvent(controlEvent);
        }

        public void FinishEvent(IControlEvent controlEvent)
        {
            _transition.FinishEvent(controlEvent);
        }
    }
}
