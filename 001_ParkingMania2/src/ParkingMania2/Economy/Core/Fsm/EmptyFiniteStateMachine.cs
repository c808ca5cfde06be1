/*
 * A single shared machine with no states. Every query reports false or null, every event, return
 * and state change is refused, and updates and activation do nothing. Code can hold it in place of
 * a null nested machine.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The nested machine of a state that has none: it has no states, handles nothing and ends
    /// every walk down the nested machines.
    /// </summary>
    public class EmptyFiniteStateMachine : IFiniteStateMachine
    {
        /// <summary>
        /// One instance is enough because it keeps no changing state, and the private constructor
        /// prevents any other instance.
        /// </summary>
        public static readonly EmptyFiniteStateMachine Instance = new EmptyFiniteStateMachine();

        /// <summary>
        /// Every caller gets this same list back from States.
        /// </summary>
        private readonly List<IState> _states = new List<IState>();

        private EmptyFiniteStateMachine()
        {
        }

        public bool InTransition
        {
            get { return false; }
        }

        public bool CanProcessReturn
        {
            get { return false; }
        }

        public bool InTransitionSelf
        {
            get { return false; }
        }

        public bool CanProcessReturnSelf
        {
            get { return false; }
        }

        public List<IState> States
        {
            get { return _states; }
        }

        public IState CurrentState
        {
            get { return null; }
        }

        public event Action<IState, IState> AfterStateChanged
        {
            // Handlers are dropped because the state never changes, so they could never be called.
            add { }
            remove { }
        }

        public bool ProcessReturn(IControlEvent controlEvent)
        {
            return false;
        }

        public bool ProcessEvent(IControlEvent controlEvent)
        {
            return false;
        }

        public bool SetCurrentState(IState state)
        {
            return false;
        }

        public void Update()
        {
        }

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }
    }
}
