// Small replacement for PlayMaker, written from the game's calls: the base of the mission actions.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>Serializable like PlayMaker's actions, so an instantiated FSM gets its own copies.</summary>
    [Serializable]
    public abstract class FsmStateAction
    {
        // Set while the action's state is active and its OnEnter has run, so OnExit runs only after it.
        [NonSerialized]
        internal bool Entered;

        // Set by the FSM when it starts, so a copied action never keeps the original's FSM.
        [NonSerialized]
        private Fsm _fsm;

        public Fsm Fsm { get { return _fsm; } set { _fsm = value; } }

        public GameObject Owner { get { return Fsm == null ? null : Fsm.GameObject; } }

        /// <summary>True once Finish is called; cleared each time the state is entered.</summary>
        public bool Finished { get; internal set; }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>Stops OnUpdate for this action; the state sends FINISHED when all its actions are done.</summary>
        public void Finish()
        {
            Finished = true;
        }

        public void LogError(string text)
        {
            Debug.LogError(GetType().Name + ": " + text);
        }
    }
}
