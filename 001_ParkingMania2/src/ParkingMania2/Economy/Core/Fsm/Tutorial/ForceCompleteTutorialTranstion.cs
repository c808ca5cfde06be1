using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Leaves any step on a CompleteTutorialControlEvent (the tutorial was skipped); the tutorial
    /// counts as completed.
    /// </summary>
    public class ForceCompleteTutorialTranstion : TutorialTransition<CompleteTutorialControlEvent>
    {
        public ForceCompleteTutorialTranstion(TutorialState initialState, IState targetState) : base(initialState, targetState) { }

        /// <summary>
        /// The step need not be finished.
        /// </summary>
        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            return controlEvent.NestedControlEvent is CompleteTutorialControlEvent;
        }

        public override void ProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            base.ProcessTypedEvent(controlEvent);
            TutorialState state = (TutorialState)InitialState;
            state.Tutorial.CompleteTutorial();
            // The skip offer made when the tutorial started goes with it.
            state.PushEventToNestedFsm(new CloseDialogControlEvent(DialogType.SkipTutorial));
        }
    }
}
