using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offers to start a mission with a car: the car's name fills #TEXT1# and the mission's number
	/// #NUM1# of the description; the start condition is explained beneath.
	/// </summary>
	public class ConfirmStartMissionDialogView : AbstractConfirmDialogView, IConfirmStartMissionDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		[SerializeField]
		private CommandDataWidget _canStartCommandDataWidget;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmStartMissionDialogPresenter(this);
		}

		#endregion

		#region IConfirmStartMissionDialogView implementation

		public void SetCarId(string carId) {
			_descriptionText.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(carId));
			_descriptionText.Localize();
		}

		/// <summary>
		/// Mission indices count from 0; the player reads them from 1.
		/// </summary>
		public void SetMissionIndex(int index) {
			_descriptionText.AddParameter("#NUM1#", index + 1);
			_descriptionText.Localize();
		}

		public void SetCanStart(ICommandData commandData) {
			_confirmButton.IsValid = commandData.IsOk();
			_confirmButton.IsPrepare = commandData.IsOk();
			_canStartCommandDataWidget.SetCommandData(commandData);
		}

		#endregion
	}
}
