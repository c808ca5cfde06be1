using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Tells the player a new level is reached.
	/// </summary>
	public class PlayerLevelUpDialogView : AbstractConfirmDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new PlayerLevelUpDialogPresenter(this);
		}

		#endregion
	}
}
