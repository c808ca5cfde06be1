using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Sends the player to the garage upgrades: names the vehicle the mission needs, explains the
	/// unmet component condition and shows the vehicle's level bar under _vehicleSaleInfoLevelBarViewRoot.
	/// </summary>
	public class ConfirmGoToGarageUpgradesDialogView : AbstractConfirmDialogView, IConfirmGoToGarageUpgradesDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		[SerializeField]
		private CommandDataWidget _requiredConditionWidget;

		[SerializeField]
		private Transform _vehicleSaleInfoLevelBarViewRoot;

		private IVehicleSaleInfoLevelBarRequirementView _vehicleSaleInfoLevelBarView;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmGoToGarageUpgradesDialogPresenter(this);
		}

		#endregion

		#region IConfirmGoToGarageUpgradesDialogView implementation

		/// <summary>
		/// The vehicle name fills #TEXT1# of the description.
		/// </summary>
		public void SetRequiredVehicleComponentUpgradedCondition(ICommandData commandData, string vehicleId) {
			_descriptionText.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleNameKey(vehicleId));
			_descriptionText.Localize();
			_requiredConditionWidget.SetCommandData(commandData);
		}

		/// <summary>
		/// Null when the mission names no vehicle of the garage.
		/// </summary>
		public void SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarRequirementView view) {
			_vehicleSaleInfoLevelBarView = view;
			if (view != null) {
				_vehicleSaleInfoLevelBarViewRoot.AddChild(view.ToAbstractView().transform, false);
			}
		}

		public ITooltipTutorialTarget GetVehicleLevelBarTooltipTutorialTarget() {
			return _vehicleSaleInfoLevelBarView != null ? _vehicleSaleInfoLevelBarView.GetTooltipTutorialTarget() : null;
		}

		#endregion
	}
}
