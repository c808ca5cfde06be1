using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A machine of states joined by transitions. An event goes first to the nested machine of the
    /// current state and, if that one leaves it, to the current state's transitions. A transition
    /// runs as a coroutine that Update advances; the state changes when it ends, and no event is
    /// taken by this machine meanwhile. The machine remembers the states it came from, so where
    /// several transitions accept an event (Back, closing a dialog) the one returning to the most
    /// recent of them wins.
    /// </summary>
    public class AbstractFiniteStateMachine : IFiniteStateMachine
    {
        private static readonly BackButtonClickEvent ReturnEvent = new BackButtonClickEvent();

        private readonly List<IState> _states = new List<IState>();
        private readonly List<IState> _history = new List<IState>();
        private IState _currentState;
        private ITransition _transition;
        private IControlEvent _transitionEvent;
        private IEnumerator _transitionRoutine;
        private bool _isActive;
        private bool _keepActive;

        public event Action<IState, IState> AfterStateChanged;

        public List<IState> States
        {
            get { return _states; }
        }

        public IState CurrentState
        {
            get { return _currentState; }
        }

        public bool InTransitionSelf
        {
            get { return _transition != null; }
        }

        public bool InTransition
        {
            get { return InTransitionSelf || (_currentState != null && _currentState.NestedFsm.InTransition); }
        }

        public bool CanProcessReturnSelf
        {
            get { return _currentState != null && _currentState.CanProcessReturn && FindTransition(ReturnEvent) != null; }
        }

        public bool CanProcessReturn
        {
            get { return CanProcessReturnSelf || (_currentState != null && _currentState.NestedFsm.CanProcessReturn); }
        }

        public void AddState(IState state)
        {
            _states.Add(state);
        }

        /// <summary>
        /// The transition belongs to its initial state.
        /// </summary>
        public void AddTransition(ITransition transition)
        {
            transition.InitialState.AddTransition(transition);
        }

        /// <summary>
        /// Makes the state current without entering it: a running machine leaves its old state, and the new one is
        /// entered by the machine's activation or left by its next transition. So UGUIRoot.StartGame sends a new player
        /// from the logo on into the game without showing the menu, whose garage is not loaded.
        /// </summary>
        public bool SetCurrentState(IState state)
        {
            if (!_states.Contains(state) || state == _currentState)
                return false;

            if (_isActive && _currentState != null)
                _currentState.Deactivate();
            _currentState = state;
            return true;
        }

        public bool ProcessEvent(IControlEvent controlEvent)
        {
            return Process(controlEvent, false);
        }

        /// <summary>
        /// A back action: only states that can process a return may be left by it.
        /// </summary>
        public bool ProcessReturn(IControlEvent controlEvent)
        {
            return Process(controlEvent, true);
        }

        public virtual void Update()
        {
            if (_transition != null)
                StepTransition();

            if (_currentState != null)
                _currentState.NestedFsm.Update();
        }

        public void Activate()
        {
            if (_isActive)
                return;

            _isActive = true;
            if (_currentState != null)
                _currentState.Activate();
        }

        public void Deactivate()
        {
            if (!_isActive || _keepActive)
                return;

            _isActive = false;
            if (_currentState != null)
            {
                // The parent state is left: the current state is no longer active in the hierarchy.
                _currentState.IsActiveInHierarchy = false;
                _currentState.Deactivate();
            }
        }

        private bool Process(IControlEvent controlEvent, bool isReturn)
        {
            if (_currentState == null || InTransitionSelf)
                return false;

            IFiniteStateMachine nestedFsm = _currentState.NestedFsm;
            if (isReturn ? nestedFsm.ProcessReturn(controlEvent) : nestedFsm.ProcessEvent(controlEvent))
                return true;

            if (isReturn && !_currentState.CanProcessReturn)
                return false;

            ITransition transition = FindTransition(controlEvent);
            if (transition == null)
                return false;

            _transition = transition;
            _transitionEvent = controlEvent;
            _transitionRoutine = transition.ProcessEvent(controlEvent);
            StepTransition();
            return true;
        }

        private ITransition FindTransition(IControlEvent controlEvent)
        {
            ITransition found = null;
            int foundIndex = -1;
            foreach (ITransition transition in _currentState.Transitions)
            {
                if (!transition.CanProcessEvent(controlEvent))
                    continue;

                int index = _history.LastIndexOf(transition.TargetState);
                if (found == null || index > foundIndex)
                {
                    found = transition;
                    foundIndex = index;
                }
            }
            return found;
        }

        private void StepTransition()
        {
            if (_transitionRoutine.MoveNext())
                return;

            ITransition transition = _transition;
            IControlEvent controlEvent = _transitionEvent;
            _transition = null;
            _transitionEvent = null;
            _transitionRoutine = null;

            if (!transition.SelfLoop)
                ChangeState(transition.TargetState);
            transition.FinishEvent(controlEvent);
        }

        /// <summary>
        /// A nested machine shared by the old and the new state keeps running through the change.
        /// </summary>
        private void ChangeState(IState state)
        {
            IState oldState = _currentState;
            AbstractFiniteStateMachine sharedFsm = _isActive && oldState.NestedFsm == state.NestedFsm
                ? oldState.NestedFsm as AbstractFiniteStateMachine
                : null;

            if (sharedFsm != null)
                sharedFsm._keepActive = true;
            if (_isActive)
                oldState.Deactivate();

            int index = _history.LastIndexOf(state);
            if (index >= 0)
            {
                // Dialogs left open on the way and gone back past are closed.
                foreach (IDialogState dialogState in _history.Skip(index + 1).OfType<IDialogState>())
                    dialogState.DestroyDialogView(true);
                _history.RemoveRange(index, _history.Count - index);
            }
            else
                _history.Add(oldState);

            _currentState = state;
            if (_isActive)
                state.Activate();
            if (sharedFsm != null)
                sharedFsm._keepActive = false;

            if (AfterStateChanged != null)
                AfterStateChanged(oldState, state);
        }
    }
}
