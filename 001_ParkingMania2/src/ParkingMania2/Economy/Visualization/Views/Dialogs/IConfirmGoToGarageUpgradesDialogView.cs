/*
 * Confirm dialog for going to garage upgrades. It takes the required component-upgrade condition
 * as command data together with a vehicle id. It embeds a level bar requirement view and exposes
 * that bar as a tooltip tutorial target.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmGoToGarageUpgradesDialogView : IAbstractConfirmDialogView
	{
		void SetRequiredVehicleComponentUpgradedCondition(ICommandData commandData, string vehicleId);
		void SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarRequirementView view);
		ITooltipTutorialTarget GetVehicleLevelBarTooltipTutorialTarget();
	}
}
