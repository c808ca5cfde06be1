/*
 * Confirm dialog for offers that adds whether buying is allowed, given as command data.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IAbstractOfferDialogView : IAbstractConfirmDialogView
	{
		void						SetCanBuy(ICommandData commandData);
	}
}
