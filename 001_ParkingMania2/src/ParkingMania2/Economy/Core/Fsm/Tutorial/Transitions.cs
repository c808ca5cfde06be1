/*
 * Tutorial transitions that accept an InTutorialControlEvent by the type of the event it wraps.
 * TutorialTransition<T> also lets tutorial states veto the move. Processing ends the initial
 * tutorial state, and finishing starts the target one. For dialog targets, the coroutine also
 * waits until the initial state's nested FSM leaves its transition.
 */
using System.Collections;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class BaseTutorialTransition<T> : AbstractTypedTransition<InTutorialControlEvent> where T : IControlEvent
    {
        public BaseTutorialTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            // With T as IControlEvent, any non-null wrapped event matches, because `is` is false
            // for null.
            return controlEvent.NestedControlEvent is T;
        }

        public override void ProcessTypedEvent(InTutorialControlEvent controlEvent) { }
    }

    /// <summary>
    /// Closed over IControlEvent, so the type check accepts any non-null wrapped event;
    /// ConditionalTutorialTransition wraps this form.
    /// </summary>
    public class TutorialTransition : TutorialTransition<IControlEvent>
    {
        public TutorialTransition(IState initialState, IState targetState) : base(initialState, targetState) { }
    }

    public class TutorialTransition<TControlEvent> : BaseTutorialTransition<TControlEvent> where TControlEvent : IControlEvent
    {
        public TutorialTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            if (!base.CanProcessTypedEvent(controlEvent))
                return false;

            // States that are not TutorialState skip these checks. The initial state must agree to
            // finish and the target state must agree to start.
            if (InitialState is TutorialState && !((TutorialState) InitialState).CanFinishTutorialState(controlEvent.NestedControlEvent))
                return false;

            if (TargetState is TutorialState && !((TutorialState)TargetState).CanStartTutorialState(controlEvent.NestedControlEvent))
                return false;

            return true;
        }

        public override IEnumerator ProcessEvent(IControlEvent controlEvent)
        {
            // The cast assumes the event is an InTutorialControlEvent. Processing runs
            // synchronously before any waiting.
            ProcessTypedEvent((InTutorialControlEvent)controlEvent);

            if (TargetState is DialogTutorialState)
            {
                // Yields null on each pass until the initial state's nested FSM is out of its
                // transition. Only dialog targets wait.
                while (InitialState.NestedFsm.InTransition)
                    yield return null;
            }
            yield break;            
        }

        public override void ProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            base.ProcessTypedEvent(controlEvent);

            // The old state ends here, during processing, and the new state starts only in
            // FinishTypedEvent, so the two never overlap.
            if (InitialState is TutorialState)
                ((TutorialState)InitialState).FinishTutorialState(controlEvent.NestedControlEvent);
        }

        public override void FinishTypedEvent(InTutorialControlEvent controlEvent)
        {
            base.FinishTypedEvent(controlEvent);

            if (TargetState is TutorialState)
                ((TutorialState) TargetState).StartTutorialState(controlEvent.NestedControlEvent);
        }
    }
}
