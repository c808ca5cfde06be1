/*
 * Links an initial state to a target state. CanProcessEvent filters events, and ProcessEvent
 * returns an IEnumerator that callers step through.
 */
using ParkingMania2.Events;
using System.Collections;

namespace ParkingMania2.Economy.Core.Fsm {

    public interface ITransition {
        IState InitialState { get; }
        IState TargetState { get; }

        bool SelfLoop { get; }

        bool CanProcessEvent(IControlEvent controlEvent);

        IEnumerator ProcessEvent(IControlEvent controlEvent);

        void FinishEvent(IControlEvent controlEvent);
    }
}
