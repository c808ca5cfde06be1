/*
 * Award confirm dialog for suitcases that adds a free card count and an assigned game purchase id.
 */
namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmApplySuitcaseAwardDialogView : IConfirmApplyAwardDialogView
	{
		void		SetFreeCardCount(long freeCardCount);
		void		SetAssignedGamePurchaseId(string gamePurchaseId);
	}
}
