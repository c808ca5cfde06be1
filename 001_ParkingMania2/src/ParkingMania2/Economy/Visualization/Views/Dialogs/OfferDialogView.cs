/*
 * Confirm dialog offering to buy lacking money or crystals. Its only own behaviour is turning the
 * confirm button on or off.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offer to buy the money or crystals that are lacking.
	/// </summary>
	public class OfferDialogView : AbstractConfirmDialogView, IAbstractOfferDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new OfferDialogPresenter(this);
		}

		#endregion

		#region IAbstractOfferDialogView

		public void SetCanBuy(ICommandData commandData) {
			// A failed check sets both IsPrepare and IsValid to false.
			_confirmButton.IsPrepare = commandData.IsOk();
			_confirmButton.IsValid = commandData.IsOk();
		}

		#endregion
	}
}
