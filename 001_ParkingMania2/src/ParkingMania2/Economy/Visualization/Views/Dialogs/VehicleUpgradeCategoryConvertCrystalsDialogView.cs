/*
 * Crystal conversion offer for a vehicle upgrade category. The title key comes from the command
 * data, and _lockedObject is shown or hidden to mark a locked category.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offer to pay the money an upgrade category lacks with crystals; a locked category shows its
	/// lock.
	/// </summary>
	public class VehicleUpgradeCategoryConvertCrystalsDialogView : AbstractOfferConvertCrystalsDialogView, IVehicleUpgradeCategoryConvertCrystalsDialogView {
		#region Fields

		[SerializeField]
		private GameObject _lockedObject;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new VehicleUpgradeCategoryConvertCrystalsDialogPresenter(this);
		}

		#endregion

		#region IVehicleUpgradeCategoryConvertCrystalsDialogView implementation

		public override void SetCanBuy(ICommandData commandData) {
			// Unlike OfferDialogView, this override changes only the title text, not the confirm
			// button.
			_titleText.SourceString = DialogsKeyBuilder.BuildVehicleUpgradeCategoryConvertCrystalsTitleKey(commandData);
		}

		public void SetIsLocked(bool isLocked) {
			// The lock object's active state mirrors the flag, so false hides it.
			_lockedObject.SetActive(isLocked);
		}

		#endregion
	}
}
