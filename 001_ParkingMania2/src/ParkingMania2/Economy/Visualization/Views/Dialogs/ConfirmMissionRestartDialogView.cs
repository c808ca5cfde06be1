using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offers to play the mission again; the map and back buttons leave the game instead.
	/// The job progress, if the player has a job, sits under _jobMissionElementProgressViewRoot.
	/// </summary>
	public class ConfirmMissionRestartDialogView : AbstractConfirmDialogView, IConfirmMissionRestartDialogView {
		#region Fields

		[SerializeField]
		private SimpleButton _mapButton;

		[SerializeField]
		private SimpleButton _backButton;

		[SerializeField]
		private Transform _jobMissionElementProgressViewRoot;

		#endregion

		#region Properties

		public IViewButton MapButton {
			get { return _mapButton; }
		}

		public IViewButton BackButton {
			get { return _backButton; }
		}

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmMissionRestartDialogPresenter(this);
		}

		#endregion

		#region IConfirmMissionRestartDialogView implementation

		/// <summary>
		/// Null while the player has no job.
		/// </summary>
		public void SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view) {
			if (view != null) {
				_jobMissionElementProgressViewRoot.AddChild(view.ToAbstractView().transform, false);
			}
		}

		#endregion
	}
}
