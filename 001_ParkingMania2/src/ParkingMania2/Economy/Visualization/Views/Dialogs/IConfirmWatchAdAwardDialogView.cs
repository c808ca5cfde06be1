/*
 * Confirm dialog offering an award for watching an ad. Callers set the award type and command data
 * saying whether an ad can be shown.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmWatchAdAwardDialogView : IAbstractConfirmDialogView
	{
		void							SetAwardType(AwardType awardType);
		void							SetCanShowAdvertisement(ICommandData commandData);
	}
}
