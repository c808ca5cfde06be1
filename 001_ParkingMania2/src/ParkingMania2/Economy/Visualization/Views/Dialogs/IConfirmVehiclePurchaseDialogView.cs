/*
 * Purchase confirm dialog for a vehicle. On top of the base purchase setters, it takes the car id,
 * health points, luxury bonus and unlock mission count. It also embeds a vehicle preview clone
 * view and a sale-info level bar view.
 */
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmVehiclePurchaseDialogView : IAbstractConfirmPurchaseDialogView
	{
		void						SetUnlockMissionCount(long unlockMissionCount);
		void						SetVehicleObjectPreviewView(IVehicleObjectPreviewCloneView view);
		void						SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarView view);
		void						SetCarId(string carId);
		void						SetHealthPoints(int healthPoints);
		void						SetBonusForLuxury(long bonusForLuxury);
	}
}
