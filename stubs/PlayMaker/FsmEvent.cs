// Small replacement for PlayMaker, written from the game's calls: an event that moves an FSM along a transition.
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEvent
    {
        /// <summary>Sent by a state once all its actions have finished.</summary>
        public static readonly FsmEvent Finished = new FsmEvent("FINISHED");

        public string Name;

        // As the editor's serializer makes one: Instantiate copies an action's events by value.
        public FsmEvent() { }

        public FsmEvent(string name)
        {
            Name = name;
        }

        public static bool IsNullOrEmpty(FsmEvent fsmEvent)
        {
            return fsmEvent == null || string.IsNullOrEmpty(fsmEvent.Name);
        }
    }
}
