using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Leaves any step on a ResetTutorialControlEvent; the tutorial is reset, so it starts from
    /// the beginning next time.
    /// </summary>
    public class ResetTutorialTranstion : TutorialTransition<ResetTutorialControlEvent>
    {
        public ResetTutorialTranstion(TutorialState initialState, IState targetState) : base(initialState, targetState) { }

        /// <summary>
        /// The step need not be finished.
        /// </summary>
        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            return controlEvent.NestedControlEvent is ResetTutorialControlEvent;
        }

        public override void ProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            base.ProcessTypedEvent(controlEvent);
            TutorialState state = (TutorialState)InitialState;
            state.Tutorial.ResetTutorial();
            // The skip offer made when the tutorial started goes with it.
            state.PushEventToNestedFsm(new CloseDialogControlEvent(DialogType.SkipTutorial));
        }
    }
}
