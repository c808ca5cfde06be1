/*
 * A tutorial dialog state that points its tooltip at the level-bar upgrade element of the vehicle
 * sale info view. The constructor passes its arguments straight to the base state, which reads the
 * target through the overridden property.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class VehicleLevelBarUpgradeFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public VehicleLevelBarUpgradeFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // The view is looked up on every read, keyed by the garage's selected vehicle, so
                // the tooltip follows whichever vehicle is selected at that moment.
                IVehicleSaleInfoLevelBarUpgradeView vehicleSaleInfoLevelBarUpgradeView = ViewFactory.GetView<IEntity,
                        IVehicleSaleInfoLevelBarUpgradeView>(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo);
                return vehicleSaleInfoLevelBarUpgradeView.GetVehicleLevelBarTooltipTutorialTarget();
            }
        }
    }
}
