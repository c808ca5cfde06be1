/*
 * Crystal conversion offer for a store card purchase. It keeps the shared conversion dialog
 * behaviour and only picks its own title.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offer to pay the money a store card purchase lacks with crystals.
	/// </summary>
	public class OfferConvertCrystalsDialogView : AbstractOfferConvertCrystalsDialogView {
		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new OfferConvertCrystalsDialogPresenter(this);
		}

		#endregion

		#region IAbstractOfferConvertCrystalsDialogView implementation

		public override void SetCanBuy(ICommandData commandData) {
			// The title key is built from the command data, so the title follows the purchase
			// check rather than being a fixed string.
			_titleText.SourceString = DialogsKeyBuilder.BuildCardPurchaseConvertCrystalsTitleKey(commandData);
		}

		#endregion
	}
}
