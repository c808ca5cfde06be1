using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Leaves the last step of a tutorial when it is finished, which completes the tutorial.
    /// </summary>
    public class CompleteTutorialTranstion : TutorialTransition
    {
        public CompleteTutorialTranstion(TutorialState initialState, IState targetState) : base(initialState, targetState) { }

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
