/*
 * Tooltip view for one vehicle component in the garage. Labels that combine two values keep both
 * in private fields, so each setter stores its half and redraws the whole label, and the setters
 * may be called in any order. The stars come from LevelStarsWidget. The four parameter widgets
 * each show a value now beside the value after the upgrade.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Tooltip of a vehicle component: its name, the lock with the vehicle level that unlocks it,
	/// level stars, collected over required cards, and each shown parameter now against after the
	/// upgrade.
	/// </summary>
	public class VehicleComponentMenuTooltipDialogView : AbstractTooltipDialogView, IVehicleComponentMenuTooltipDialogView
	{
		[SerializeField] private LocalizedText _componentNameText;
		[SerializeField] private GameObject _lockedObject;
		[SerializeField] private TextMeshProUGUI _requiredVehicleLevelLabel;
		[SerializeField] private TextMeshProUGUI _vehicleLevelLabel;
		[SerializeField] private LevelStarsWidget _levelStarsWidget;
		[SerializeField] private TextMeshProUGUI _requiredCardLabel;
		[SerializeField] private VehicleParameterWidget _maxSpeedParameterWidget;
		[SerializeField] private VehicleParameterWidget _enginePowerParameterWidget;
		[SerializeField] private VehicleParameterWidget _breakingForceParameterWidget;
		[SerializeField] private VehicleParameterWidget _durabilityParameterWidget;

		/// <summary>
		/// Cached halves of the combined labels and parameter widgets; each is written only by its
		/// own setter.
		/// </summary>
		private int _currentVehicleLevel;
		private int _maxVehicleLevel;
		private int _collectedCardsToNextLevel;
		private int _requiredCardsToNextLevel;
		private VehicleParameters _vehicleParameters;
		private VehicleParameters _vehicleUpgradeParameters;

		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleComponentMenuTooltipDialogPresenter(this);
		}

		public void SetComponentType(VehicleComponentType componentType)
		{
			_componentNameText.SourceString = GarageKeyBuilder.BuildVehicleComponentTypeKey(componentType);
		}

		public void SetLocked(bool isLocked)
		{
			_lockedObject.SetActive(isLocked);
		}

		public void SetRequiredVehicleLevel(int level)
		{
			// The required level goes in its own label, separate from the current/max label.
			_requiredVehicleLevelLabel.text = level.ToString();
		}

		public void SetCurrentVehicleLevel(int level)
		{
			_currentVehicleLevel = level;
			UpdateVehicleLevelLabel();
		}

		public void SetMaxVehicleLevel(int level)
		{
			_maxVehicleLevel = level;
			UpdateVehicleLevelLabel();
		}

		/// <summary>
		/// Only whether the count is zero matters: zero remaining cards sets the stars widget to
		/// wait for an upgrade.
		/// </summary>
		public void SetRemainCardsToNextLevel(int level)
		{
			_levelStarsWidget.SetIsWaitUpgrade(level == 0);
		}

		public void SetRequiredCardsToNextLevel(int cards)
		{
			// Required and collected cards share one label, so either setter rewrites it with the
			// other's cached value.
			_requiredCardsToNextLevel = cards;
			UpdateRequiredCardLabel();
		}

		public void SetCollectedCardsToNextLevel(int cards)
		{
			_collectedCardsToNextLevel = cards;
			UpdateRequiredCardLabel();
		}

		public void SetCurrentLevel(int level)
		{
			// The stars' current and maximum levels go straight to the widget, unlike the vehicle
			// level, which this view formats itself.
			_levelStarsWidget.SetCurrentLevel(level);
		}

		public void SetMaxLevel(int level)
		{
			_levelStarsWidget.SetMaxLevel(level);
		}

		public void SetVehicleParameters(VehicleParameters vehicleParameters)
		{
			_vehicleParameters = vehicleParameters;
			UpdateParameterWidgets();
		}

		public void SetVehicleUpgradeParameters(VehicleParameters vehicleParameters)
		{
			_vehicleUpgradeParameters = vehicleParameters;
			UpdateParameterWidgets();
		}

		private void UpdateVehicleLevelLabel()
		{
			// Current 4 of max 10 shows as "4/10". Until the other setter runs, its half shows as
			// 0.
			_vehicleLevelLabel.text = string.Format("{0}/{1}", _currentVehicleLevel, _maxVehicleLevel);
		}

		private void UpdateRequiredCardLabel()
		{
			// Collected 3 of required 10 shows as "3/10".
			_requiredCardLabel.text = string.Format("{0}/{1}", _collectedCardsToNextLevel, _requiredCardsToNextLevel);
		}

		/// <summary>
		/// Either parameter setter redraws all four widgets, reading both cached parameter sets
		/// each time.
		/// </summary>
		private void UpdateParameterWidgets()
		{
			SetParameter(_maxSpeedParameterWidget, VehicleParameterType.MaxSpeed);
			SetParameter(_enginePowerParameterWidget, VehicleParameterType.EnginePower);
			SetParameter(_breakingForceParameterWidget, VehicleParameterType.BreakingForce);
			SetParameter(_durabilityParameterWidget, VehicleParameterType.Durability);
		}

		private void SetParameter(VehicleParameterWidget widget, VehicleParameterType parameterType)
		{
			// Each widget gets the current set's value first and the upgrade set's value second,
			// both taken from GetCeilScaledParameter.
			widget.SetContent(_vehicleParameters.GetCeilScaledParameter(parameterType), _vehicleUpgradeParameters.GetCeilScaledParameter(parameterType));
		}
	}
}
