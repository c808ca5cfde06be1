using System;

using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.UGUI.Extension;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Confirms upgrading one vehicle component: its name, its card and the vehicle's level bar,
	/// and whether the upgrade can run. The Upgrade trigger plays the upgrade presentation, whose
	/// animation calls OnUpgradeAnimationFinished at its end.
	/// </summary>
	public class ConfirmCategoryUpgradeDialogView : AbstractConfirmDialogView, IConfirmCategoryUpgradeDialogView {
		#region Fields

		[SerializeField]
		private Transform _cardViewRoot;

		[SerializeField]
		private Transform _vehicleSaleInfoLevelBarViewRoot;

		[SerializeField]
		private LocalizedText _componentNameLabel;

		[SerializeField]
		private LocalizedText _descriptionText;

		[SerializeField]
		private GameObject _lockedObject;

		[SerializeField]
		private GameObject _maxLevelObject;

		#endregion

		#region Events

		public event Action UpgradeFinished;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ConfirmCategoryUpgradeDialogPresenter(this);
		}

		#endregion

		#region IConfirmCategoryUpgradeDialogView implementation

		public void SetTrigger(ConfirmCategoryUpgradeDialogViewTrigger trigger) {
			AnimatorStateSaver.SetTrigger(trigger.ToString());
		}

		/// <summary>
		/// The presenter has no card view for a card type it does not show.
		/// </summary>
		public void SetCardView(IAbstractCardView view) {
			if (view != null) {
				_cardViewRoot.AddChild(view.ToAbstractView().transform, false);
			}
		}

		public void SetVehicleSaleInfoLevelBarView(IAbstractVehicleSaleInfoLevelBarView view) {
			_vehicleSaleInfoLevelBarViewRoot.AddChild(view.ToAbstractView().transform, false);
		}

		public void SetComponentType(VehicleComponentType componentType) {
			_componentNameLabel.SourceString = GarageKeyBuilder.BuildVehicleComponentTypeKey(componentType);
		}

		/// <summary>
		/// Confirm stays pressable when the upgrade is refused, so the presenter can offer what is
		/// missing; it is marked prepared only when the upgrade can run.
		/// </summary>
		public void SetCanUpgrade(ICommandData commandData) {
			_descriptionText.SourceString = DialogsKeyBuilder.ConfirmCategoryUpgradeDescriptionKey(commandData);
			_confirmButton.LocalizedText.SourceString = DialogsKeyBuilder.BuildConfirmCategoryUpgradeButtonKey(commandData);
			_confirmButton.IsPrepare = commandData.IsOk();
		}

		public void SetIsLocked(bool isLocked) {
			_lockedObject.SetActive(isLocked);
		}

		/// <summary>
		/// A component at its max level has nothing left to confirm.
		/// </summary>
		public void SetIsMaxLevel(bool isMaxLevel) {
			_maxLevelObject.SetActive(isMaxLevel);
			_confirmButton.SetActive(!isMaxLevel);
		}

		#endregion

		#region Animation events

		/// <summary>
		/// Called by the last frame of the upgrade animation.
		/// </summary>
		public void OnUpgradeAnimationFinished() {
			var handler = UpgradeFinished;
			if (handler != null) {
				handler();
			}
		}

		#endregion
	}
}
