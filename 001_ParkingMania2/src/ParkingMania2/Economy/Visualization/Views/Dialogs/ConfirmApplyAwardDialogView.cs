using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Asks to take an award the player holds (the suitcases of a level-up or a mission pack); the
	/// description is keyed by the award type.
	/// </summary>
	public class ConfirmApplyAwardDialogView : AbstractConfirmDialogView, IConfirmApplyAwardDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmApplyAwardDialogPresenter(this);
		}

		#endregion

		#region IConfirmApplyAwardDialogView implementation

		public void SetAwardType(AwardType awardType) {
			_descriptionText.SourceString = DialogsKeyBuilder.BuildConfirmApplySuitcaseAwardDialogDescriptionKey(awardType);
		}

		#endregion
	}
}
