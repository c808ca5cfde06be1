/*
 * Confirm dialog for restarting the running mission. All its confirm behaviour comes from
 * AbstractConfirmDialogView, and it creates a ConfirmGameRestartDialogPresenter.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Asks whether to restart the running mission.
	/// </summary>
	public class ConfirmGameRestartDialogView : AbstractConfirmDialogView, IConfirmGameRestartDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmGameRestartDialogPresenter(this);
		}

		#endregion
	}
}
