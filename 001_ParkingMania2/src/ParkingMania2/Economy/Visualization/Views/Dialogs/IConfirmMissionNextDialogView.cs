/*
 * Confirm dialog for the next mission. It adds a map button with notification support, a back
 * button, and an embedded job mission progress view.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmMissionNextDialogView : IAbstractConfirmDialogView
	{
		IViewNotificationButton		MapButton { get; }
		IViewButton					BackButton { get; }

		void						SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view);
	}
}
