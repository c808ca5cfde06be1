// Small replacement for PlayMaker, written from the game's calls: the state machine that runs the mission actions.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Named states holding actions, with transitions by event name. Entering a state runs OnEnter of its
    /// actions in order; Update runs OnUpdate of those not finished; an event moves to the state its
    /// transition names (OnExit of the entered actions first). Once every action of the state has finished,
    /// the FINISHED event is sent.
    /// </summary>
    [Serializable]
    public class Fsm
    {
        public string Name = "FSM";
        public string StartState;
        public List<FsmState> States = new List<FsmState>();
        public List<NamedVariable> Variables = new List<NamedVariable>();

        // Counts state entries, so a loop over the actions sees that an event has moved the FSM on.
        [NonSerialized]
        private int _entries;

        [NonSerialized]
        private FsmState _activeState;

        public MonoBehaviour Owner { get; set; }

        public GameObject GameObject { get { return Owner == null ? null : Owner.gameObject; } }

        public FsmState ActiveState { get { return _activeState; } }

        /// <summary>Adds a state; the first one added is the start state.</summary>
        public FsmState AddState(string name)
        {
            var state = new FsmState { Name = name };
            States.Add(state);
            if (StartState == null)
                StartState = name;
            return state;
        }

        public FsmState GetState(string name)
        {
            return States.Find(s => s.Name == name);
        }

        /// <summary>Binds the actions to this FSM and its variables, then enters the start state.</summary>
        public void Start()
        {
            Stop();
            foreach (var state in States)
            {
                foreach (var action in state.Actions)
                {
                    action.Fsm = this;
                    BindVariables(action);
                }
            }
            EnterState(GetState(StartState));
        }

        /// <summary>Leaves the active state; events are ignored until the next Start.</summary>
        public void Stop()
        {
            ExitState();
            _activeState = null;
        }

        public void Update()
        {
            var state = ActiveState;
            if (state == null)
                return;
            var entry = _entries;
            for (int i = 0; i < state.Actions.Count; i++)
            {
                if (state.Actions[i].Finished)
                    continue;
                state.Actions[i].OnUpdate();
                if (entry != _entries)
                    return;
            }
            CheckFinished();
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null)
                Event(fsmEvent.Name);
        }

        public void Event(string eventName)
        {
            if (ActiveState == null || string.IsNullOrEmpty(eventName))
                return;
            var transition = ActiveState.Transitions.Find(t => t.EventName == eventName);
            if (transition == null)
                return;
            ExitState();
            EnterState(GetState(transition.ToState));
        }

        /// <summary>The FSM's GameObject variable of that name, added if the FSM has none yet.</summary>
        public FsmGameObject GetFsmGameObject(string name)
        {
            return (FsmGameObject)GetVariable(new FsmGameObject { Name = name, UseVariable = true });
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null)
                return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
        }

        private void EnterState(FsmState state)
        {
            _activeState = state;
            var entry = ++_entries;
            if (state == null)
                return;
            foreach (var action in state.Actions)
                action.Finished = false;
            for (int i = 0; i < state.Actions.Count; i++)
            {
                state.Actions[i].Entered = true;
                state.Actions[i].OnEnter();
                if (entry != _entries)
                    return;
            }
            CheckFinished();
        }

        private void ExitState()
        {
            if (ActiveState == null)
                return;
            foreach (var action in ActiveState.Actions)
            {
                if (!action.Entered)
                    continue;
                action.Entered = false;
                action.OnExit();
            }
        }

        private void CheckFinished()
        {
            if (ActiveState.Actions.TrueForAll(a => a.Finished))
                Event(FsmEvent.Finished);
        }

        /// <summary>
        /// An action field that names a variable (also inside arrays and owner defaults) is replaced by the
        /// FSM's variable of that name, so every action naming it shares one value.
        /// </summary>
        private void BindVariables(FsmStateAction action)
        {
            foreach (var field in action.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = field.GetValue(action);
                var bound = Bind(value);
                if (!ReferenceEquals(bound, value))
                    field.SetValue(action, bound);
            }
        }

        private object Bind(object value)
        {
            switch (value)
            {
                case NamedVariable variable:
                    return variable.UsesVariable ? GetVariable(variable) : variable;
                case FsmOwnerDefault ownerDefault:
                    ownerDefault.GameObject = (FsmGameObject)Bind(ownerDefault.GameObject);
                    return ownerDefault;
                case object[] array:
                    for (int i = 0; i < array.Length; i++)
                        array[i] = Bind(array[i]);
                    return array;
                default:
                    return value;
            }
        }

        private NamedVariable GetVariable(NamedVariable variable)
        {
            var found = Variables.Find(v => v.Name == variable.Name && v.GetType() == variable.GetType());
            if (found == null)
                Variables.Add(found = variable);
            return found;
        }
    }
}
