/*
 * Vehicle purchase confirmation dialog, driven by a ConfirmVehiclePurchaseDialogPresenter it
 * creates for itself. The presenter pushes the car id, stats, unlock count, preview clone and
 * level bar view. Localized texts receive parameters and are re-localized at once, while plain
 * labels get formatted numbers. Purchase availability extends the base required-item display with
 * the confirm button's state and the buy widget.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	public class ConfirmVehiclePurchaseDialogView : AbstractConfirmPurchaseDialogView, IConfirmVehiclePurchaseDialogView {
		#region Fields

		[SerializeField]
		private Transform _vehicleSaleInfoLevelBarViewRoot;

		[SerializeField]
		private LocalizedText _titleText;

		[SerializeField]
		private LocalizedText _vehicleNameLabel;

		[SerializeField]
		private RawImage _carPreviewImage;

		[SerializeField]
		private TextMeshProUGUI _healthParameterLabel;

		[SerializeField]
		private TextMeshProUGUI _moneyBonusParameterLabel;

		[SerializeField]
		private CommandDataWidget _buyCommandDataWidget;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmVehiclePurchaseDialogPresenter(this);
		}

		#endregion

		#region AbstractConfirmPurchaseDialogView overrides

		public override void SetCanPurchase(ICommandData commandData) {
			// The base call runs first so the required-item widget reflects the same status. The
			// button stays valid on NotEnoughItems as well as on an OK result, but IsPrepare is
			// set only when IsOk() holds.
			base.SetCanPurchase(commandData);

			var confirmButton = _confirmButton.GetComponent<SimpleButton>();
			confirmButton.IsValid = commandData.IsOk() || commandData.CommandStatus == CommandStatus.NotEnoughItems;
			confirmButton.IsPrepare = commandData.IsOk();

			// On NotEnoughItems the widget gets a plain CommandData for that status instead of the
			// item quantity data; any other status is passed through unchanged.
			_buyCommandDataWidget.SetCommandData(commandData.CommandStatus != CommandStatus.NotEnoughItems
				? commandData
				: CommandData.GetData(CommandStatus.NotEnoughItems)
			);
		}

		#endregion

		#region IConfirmVehiclePurchaseDialogView implementation

		public void SetUnlockMissionCount(long unlockMissionCount) {
			// Fills #NUM2# in the same description text that SetIncomingItemCount fills with
			// #NUM1# and SetCarId fills with #TEXT1#. Each setter re-localizes, so the text is
			// current whichever one runs last.
			_descriptionText.AddParameter("#NUM2#", unlockMissionCount);
			_descriptionText.Localize();
		}

		public void SetVehicleObjectPreviewView(IVehicleObjectPreviewCloneView view) {
			UGUITools.AddChild(transform, view.ToAbstractView().transform, false);
			_carPreviewImage.texture = (Texture)view.GetPreviewTexture();
		}

		public void SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarView view) {
			_vehicleSaleInfoLevelBarViewRoot.AddChild(view.ToAbstractView().transform, false);
		}

		public void SetCarId(string carId) {
			_titleText.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(carId));
			_titleText.Localize();

			_vehicleNameLabel.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(carId));
			_vehicleNameLabel.Localize();

			_descriptionText.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(carId));
			_descriptionText.Localize();
		}

		public void SetHealthPoints(int healthPoints) {
			_healthParameterLabel.text = healthPoints.ToString();
		}

		public void SetBonusForLuxury(long bonusForLuxury) {
			// For example, 15 becomes "15%".
			_moneyBonusParameterLabel.text = string.Format("{0}%", bonusForLuxury);
		}

		#endregion
	}
}
