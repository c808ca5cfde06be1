/*
 * Confirm dialog for quitting the running mission. All its confirm behaviour comes from
 * AbstractConfirmDialogView, and it creates a ConfirmGameQuitDialogPresenter.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Asks whether to quit the running mission.
	/// </summary>
	public class ConfirmGameQuitDialogView : AbstractConfirmDialogView, IConfirmGameQuitDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmGameQuitDialogPresenter(this);
		}

		#endregion
	}
}
