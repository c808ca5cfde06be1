using System;

using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.UGUI.Extension;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Asks the player to rate the game; besides confirm and close it has a needs-improvements
	/// button whose click is passed on as an event.
	/// </summary>
	public class RateGameDialogView : AbstractConfirmDialogView, IRateGameDialogView {
		#region Fields

		[SerializeField]
		private SimpleButton _needImprovementsButton;

		#endregion

		#region Events

		public event Action NeedImprovementsButtonClicked;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new RateGameDialogPresenter(this);
		}

		protected override void OnEnable() {
			base.OnEnable();

			_needImprovementsButton.ButtonClicked += OnNeedImprovementsButtonClicked;
		}

		protected override void OnDisable() {
			_needImprovementsButton.ButtonClicked -= OnNeedImprovementsButtonClicked;

			base.OnDisable();
		}

		#endregion

		private void OnNeedImprovementsButtonClicked() {
			var handler = NeedImprovementsButtonClicked;
			if (handler != null) {
				handler();
			}
		}
	}
}
