/*
 * Fade-tutorial step that highlights a tooltip target taken from the vehicle broken dialog view
 * registered for the player's garage.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Points at the repair cards in the vehicle broken dialog.
    /// </summary>
    public class VehicleBrokenRepairItemStorageFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public VehicleBrokenRepairItemStorageFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // The view is looked up on every read, keyed by the garage entity; when no view
                // comes back, the tooltip target is null.
                IVehicleBrokenDialogView view = ViewFactory.GetView<IEntity, IVehicleBrokenDialogView>(PlayerManager.Instance.Player.Garage);
                return view != null ? view.GetTooltipTutorialTarget() : null;
            }
        }
    }
}
