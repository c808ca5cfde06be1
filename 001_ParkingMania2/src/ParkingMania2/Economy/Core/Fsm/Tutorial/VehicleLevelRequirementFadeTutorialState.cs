/*
 * Fade-tutorial step that highlights the vehicle level bar in the go-to-garage-upgrades
 * confirmation view that belongs to the selected mission.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Points at the vehicle level the selected mission asks for, in the go-to-upgrades dialog.
    /// </summary>
    public class VehicleLevelRequirementFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public VehicleLevelRequirementFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // The key is the Mission of the FSM's selected mission state, read on every
                // access, so the view must be registered under that mission; otherwise the target
                // is null.
                IConfirmGoToGarageUpgradesDialogView view = ViewFactory.GetView<IEntity, IConfirmGoToGarageUpgradesDialogView>(FsmHelper.FsmInfo.SelectedMissionState.Mission);
                return view != null ? view.GetVehicleLevelBarTooltipTutorialTarget() : null;
            }
        }
    }
}
