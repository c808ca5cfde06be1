/*
 * Confirm dialog contract for purchases. Callers set the purchase id, the incoming item count, and
 * command data saying whether buying is allowed.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IAbstractConfirmPurchaseDialogView : IAbstractConfirmDialogView
	{
		void						SetGamePurchaseId(string gamePurchaseId);
		void						SetCanPurchase(ICommandData commandData);

		void						SetIncomingItemCount(long count);
	}
}
