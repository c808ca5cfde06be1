using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// A question or news with a confirm and a close button: quitting the game, resetting progress
	/// or the tutorials, a new level, the end of the game.
	/// </summary>
	public class ConfirmDialogView : AbstractConfirmDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmDialogPresenter(this);
		}

		#endregion
	}
}
