/*
 * Enters a tutorial from a wrapped StartTutorialControlEvent. It accepts the event only when its
 * tutorial type matches the target TutorialState and that tutorial can start. Processing marks the
 * tutorial started and sends an analytics event. Finishing may push a skip-dialog event into the
 * target's nested FSM.
 */
using ParkingMania2.GameAnalytics;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class StartTutorialTransition : TutorialTransition<StartTutorialControlEvent>
    {
        public StartTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            // TargetState must be a TutorialState; the cast throws otherwise.
            var state = (TutorialState)TargetState;
            // This is null for other event types, but the base check runs first and rejects them,
            // so startEvent is not dereferenced in that case.
            var startEvent = controlEvent.NestedControlEvent as StartTutorialControlEvent;

            return base.CanProcessTypedEvent(controlEvent) &&
                   state.TutorialType == startEvent.TutorialType &&
                   state.Tutorial.CanStart;
        }

        public override void ProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            base.ProcessTypedEvent(controlEvent);

            var state = (TutorialState)TargetState;
            state.Tutorial.StartTutorial();

            var tutorialEvent = new AnalyticEvent("WindowTutorialStarted", new AnalyticParameter[0]);
            Analytics.SendToAllPlatformEvent(tutorialEvent);
        }

        public override void FinishTypedEvent(InTutorialControlEvent controlEvent)
        {
            base.FinishTypedEvent(controlEvent);

            var state = (TutorialState) TargetState;

            // This runs after base.FinishTypedEvent has started the target tutorial state, so the
            // skip dialog goes to an already-started state.
            if (state.Tutorial.CanSkip)
            {
                state.PushEventToNestedFsm(new ShowSkipTutorialDialogControlEvent());
            }
        }
    }
}
