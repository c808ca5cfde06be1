/*
 * Crystal conversion offer for buying a vehicle. The title key comes from the purchase's command
 * data, and the description gets the vehicle's name key as its #TEXT1# parameter.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offer to pay the money a vehicle lacks with crystals; the description names the vehicle as
	/// #TEXT1#.
	/// </summary>
	public class VehicleSaleInfoOfferConvertCrystalsDialogView : AbstractOfferConvertCrystalsDialogView, IVehicleSaleInfoOfferConvertCrystalsDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new VehicleSaleInfoOfferConvertCrystalsDialogPresenter(this);
		}

		#endregion

		#region IVehicleSaleInfoOfferConvertCrystalsDialogView implementation

		public override void SetCanBuy(ICommandData commandData) {
			_titleText.SourceString = DialogsKeyBuilder.BuildVehicleSaleInfoOfferConvertCrystalsTitleTextKey(commandData);
		}

		public void SetCardId(string carId) {
			// The value passed is the vehicle name key built from carId.
			_descriptionText.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(carId));
			// Localize is called after adding the parameter, so the shown description is rebuilt
			// with it.
			_descriptionText.Localize();
		}

		#endregion
	}
}
