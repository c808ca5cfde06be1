using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offers an award for watching an ad. The description is keyed by the award type; the confirm
	/// button is ready only while an ad can be shown.
	/// </summary>
	public class ConfirmWatchAdAwardDialogView : AbstractConfirmDialogView, IConfirmWatchAdAwardDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmWatchAdAwardDialogPresenter(this);
		}

		#endregion

		#region IConfirmWatchAdAwardDialogView implementation

		public void SetAwardType(AwardType awardType) {
			_descriptionText.SourceString = DialogsKeyBuilder.BuildConfirmWatchAdItemsAwardDialogDescriptionKey(awardType);
		}

		public void SetCanShowAdvertisement(ICommandData commandData) {
			_confirmButton.IsPrepare = commandData.IsOk();
			_confirmButton.IsValid = commandData.IsOk();
		}

		#endregion
	}
}
