/*
 * Starts a tutorial only when the base start checks pass and FsmHelper.FsmInfo reports both the
 * selected-mission state and GamePauseDialogEmptyState as active.
 */
namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class StartGamePauseTutorialTransition : StartTutorialTransition
    {
        public StartGamePauseTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            return base.CanProcessTypedEvent(controlEvent) &&
                   FsmHelper.FsmInfo.SelectedMissionState.IsActive &&
                   FsmHelper.FsmInfo.GamePauseDialogEmptyState.IsActive;
        }
    }
}
