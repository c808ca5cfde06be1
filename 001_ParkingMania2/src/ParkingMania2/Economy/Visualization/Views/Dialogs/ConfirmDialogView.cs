using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// A question with a confirm and a close button: quitting the game, resetting progress or the
	/// tutorials, the end of the game.
	/// </summary>
	public class ConfirmDialogView : AbstractConfirmDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmDialogPresenter(this);
		}

		#endregion
	}
}
