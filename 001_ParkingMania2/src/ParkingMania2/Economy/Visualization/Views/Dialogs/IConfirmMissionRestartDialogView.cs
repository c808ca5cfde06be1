/*
 * Confirm dialog for restarting a mission. It has the same shape as the next-mission dialog,
 * except that its map button is a plain button.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmMissionRestartDialogView : IAbstractConfirmDialogView
	{
		IViewButton					MapButton { get; }
		IViewButton					BackButton { get; }

		void						SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view);
	}
}
