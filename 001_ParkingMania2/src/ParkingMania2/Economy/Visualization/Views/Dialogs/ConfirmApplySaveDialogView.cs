using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Confirms the save the player chose: _localSaveObject asks to keep this device's save,
	/// _cloudSaveObject to replace it with the cloud save.
	/// </summary>
	public class ConfirmApplySaveDialogView : AbstractConfirmDialogView, IConfirmApplySaveDialogView {
		#region Fields

		[SerializeField]
		private GameObject _localSaveObject;

		[SerializeField]
		private GameObject _cloudSaveObject;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmApplySaveDialogPresenter(this);
		}

		#endregion

		#region IConfirmApplySaveDialogView implementation

		public void SetMetaInfoType(PlayerMetaInfoType metaInfoType) {
			_localSaveObject.SetActive(metaInfoType == PlayerMetaInfoType.Local);
			_cloudSaveObject.SetActive(metaInfoType == PlayerMetaInfoType.Cloud);
		}

		#endregion
	}
}
