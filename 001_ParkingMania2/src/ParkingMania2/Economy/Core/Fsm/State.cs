using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A state of a machine. Its nested machine is activated and deactivated with it; a state
    /// without one nests the empty machine.
    /// </summary>
    public class State : IState
    {
        private readonly List<ITransition> _transitions = new List<ITransition>();
        private readonly bool _canProcessReturn;
        private IFiniteStateMachine _nestedFsm;

        public event Action OnActivate;
        public event Action OnDeactivate;

        public State(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
        {
            _canProcessReturn = canProcessReturn;
            SetNestedFsm(nestedFsm);
        }

        public IFiniteStateMachine NestedFsm
        {
            get { return _nestedFsm; }
        }

        public List<ITransition> Transitions
        {
            get { return _transitions; }
        }

        /// <summary>
        /// Whether a back action may leave this state.
        /// </summary>
        public bool CanProcessReturn
        {
            get { return _canProcessReturn; }
        }

        public bool IsActiveInHierarchy { get; set; }

        public bool IsActive { get; private set; }

        public void AddTransition(ITransition transition)
        {
            _transitions.Add(transition);
        }

        public void SetNestedFsm(IFiniteStateMachine fsm)
        {
            _nestedFsm = fsm ?? EmptyFiniteStateMachine.Instance;
        }

        /// <summary>
        /// The state's own work runs before its nested machine starts, and listeners hear of it
        /// last.
        /// </summary>
        public void Activate()
        {
            IsActive = true;
            IsActiveInHierarchy = true;
            OnActivated();
            _nestedFsm.Activate();
            if (OnActivate != null)
                OnActivate();
        }

        public void Deactivate()
        {
            _nestedFsm.Deactivate();
            OnDeactivated();
            IsActive = false;
            IsActiveInHierarchy = false;
            if (OnDeactivate != null)
                OnDeactivate();
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }
    }
}
