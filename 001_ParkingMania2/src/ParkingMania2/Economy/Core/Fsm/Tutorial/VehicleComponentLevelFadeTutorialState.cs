/*
 * Fade-tutorial step that highlights the level bar inside the menu button view of the component
 * currently selected on the selected vehicle.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Points at the level bar of the selected component.
    /// </summary>
    public class VehicleComponentLevelFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public VehicleComponentLevelFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // Resolved on every read from PlayerManager's current selection, so changing the
                // selected component moves the highlight; the target is null when no view is found
                // for that component.
                IVehicleComponentMenuButtonView view = ViewFactory.GetView<IEntity, IVehicleComponentMenuButtonView>(PlayerManager.SelectedVehicleSaleInfo.SelectedComponent);
                return view != null ? view.GetVehicleComponentLevelBarTooltipTutorialTarget() : null;
            }
        }
    }
}
