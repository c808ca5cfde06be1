/*
 * Fade-tutorial step that highlights the vehicle level bar in the level-bar upgrade view of the
 * currently selected vehicle sale entry.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Points at the level bar of the selected vehicle among its upgrades.
    /// </summary>
    public class VehicleLevelFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public VehicleLevelFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // The view is fetched anew on each read, using SelectedVehicleSaleInfo as the key;
                // a missing view yields a null target.
                IVehicleSaleInfoLevelBarUpgradeView view = ViewFactory.GetView<IEntity, IVehicleSaleInfoLevelBarUpgradeView>(PlayerManager.SelectedVehicleSaleInfo);
                return view != null ? view.GetVehicleLevelBarTooltipTutorialTarget() : null;
            }
        }
    }
}
