/*
 * A confirm dialog whose confirm, close and back-button handling come from
 * AbstractConfirmDialogView; CreatePresenter binds it to its presenter, and the vehicle id set on
 * it only changes the description.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Announces a completed mission pack; the vehicle the pack was played with fills #TEXT1# of
	/// the description.
	/// </summary>
	public class MissionPackCompleteDialogView : AbstractConfirmDialogView, IMissionPackCompleteDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new MissionPackCompleteDialogPresenter(this);
		}

		#endregion

		#region IMissionPackCompleteDialogView implementation

		public void SetRequiredVehicleId(string carId) {
			// The parameter value is the vehicle's name key built from the id, not the id itself.
			_descriptionText.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(carId));
			// Localizing again applies the newly added parameter to the description.
			_descriptionText.Localize();
		}

		#endregion
	}
}
