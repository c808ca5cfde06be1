/*
 * Dialog offering to wait for a mission or speed it up. It creates its own
 * SpeedupMissionDialogPresenter and turns clicks on the wait and speedup buttons into the
 * WaitButtonClicked and SpeedupButtonClicked events. It also shows the required-item widget for
 * the speedup cost according to a command's status.
 */
using System;

using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.MissionLogic.Campaign.View {
	public class SpeedupMissionDialogView : AbstractDialogView, ISpeedupMissionDialogView {
		private Action waitButtonClicked;
		private Action speedupButtonClicked;

		public event Action WaitButtonClicked {
			add { waitButtonClicked += value; }
			remove { waitButtonClicked -= value; }
		}

		public event Action SpeedupButtonClicked {
			add { speedupButtonClicked += value; }
			remove { speedupButtonClicked -= value; }
		}

		#region Fields

		[SerializeField]
		private Button _waitButton;

		[SerializeField]
		private SimpleButton _speedupButton;

		[SerializeField]
		protected RequiredConditionWidget _requiredItemConditionWidget;

		#endregion

		#region Methods

		protected override IEntityPresenter CreatePresenter() {
			return new SpeedupMissionDialogPresenter(this);
		}

		public virtual void OnAndroidBackButtonClick() {
			// Back counts as waiting only while the wait button is active and enabled.
			if (_waitButton.isActiveAndEnabled) {
				OnWaitButtonClicked();
			}
		}

		#endregion

		#region Implementation of ISpeedupMissionDialogView

		public void SetCanSpeedup(ICommandData commandData) {
			// RequiredOk and NotEnoughItems are read as ItemQuantityCommandData and shown with the
			// item type, the total and whether Delta is zero; every other status hides the widget.
			// Nothing here changes the speedup button's state.
			switch (commandData.CommandStatus) {
				case CommandStatus.RequiredOk:
				case CommandStatus.NotEnoughItems: {
					var currencyTotalValue = commandData as ItemQuantityCommandData;
					_requiredItemConditionWidget.gameObject.SetActive(true);
					_requiredItemConditionWidget.SetContent(currencyTotalValue.ItemType.ToString(),
						currencyTotalValue.Total, currencyTotalValue.Delta == 0);
					break;
				}
				default:
					_requiredItemConditionWidget.gameObject.SetActive(false);
					break;
			}
		}

		#endregion

		#region GameObject Event Methods

		protected override void OnEnable() {
			base.OnEnable();

			// The wait button is a Unity Button wired through onClick, while the speedup button is
			// a SimpleButton wired through its ButtonClicked event; both are detached again in
			// OnDisable.
			_waitButton.onClick.AddListener(OnWaitButtonClicked);
			_speedupButton.ButtonClicked += OnSpeedupButtonClicked;
		}

		protected override void OnDisable() {
			_waitButton.onClick.RemoveListener(OnWaitButtonClicked);
			_speedupButton.ButtonClicked -= OnSpeedupButtonClicked;

			base.OnDisable();
		}

		#endregion

		#region UI Event Methods

		private void OnWaitButtonClicked() {
			if (waitButtonClicked != null) {
				waitButtonClicked();
			}
		}

		private void OnSpeedupButtonClicked() {
			if (speedupButtonClicked != null) {
				speedupButtonClicked();
			}
		}

		#endregion
	}
}
