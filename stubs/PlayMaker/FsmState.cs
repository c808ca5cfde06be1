// Small replacement for PlayMaker, written from the game's calls: a state of the FSM with its actions and transitions.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmState
    {
        public string Name;
        public List<FsmStateAction> Actions = new List<FsmStateAction>();
        public List<FsmTransition> Transitions = new List<FsmTransition>();

        /// <summary>Adds an action the way the editor does: Reset sets its defaults first.</summary>
        public T AddAction<T>(T action) where T : FsmStateAction
        {
            action.Reset();
            Actions.Add(action);
            return action;
        }

        public FsmState AddTransition(string eventName, string toState)
        {
            Transitions.Add(new FsmTransition { EventName = eventName, ToState = toState });
            return this;
        }
    }

    [Serializable]
    public class FsmTransition
    {
        public string EventName;
        public string ToState;
    }
}
