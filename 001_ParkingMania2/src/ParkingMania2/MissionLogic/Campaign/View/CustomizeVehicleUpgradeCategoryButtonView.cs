/*
 * Unity view for a customization category button, built with a
 * CustomizeVehicleUpgradeCategoryButtonPresenter. Its visual state lives mostly in animator
 * booleans written through AnimatorStateSaver. The IsLevelReached flag is recomputed from two
 * stored levels whenever either level setter runs, so the two can be set in any order. Clicks on
 * the select button are forwarded as SelectButtonClicked while the component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI.Extension;
using TMPro;

namespace ParkingMania2.MissionLogic.Campaign.View
{
	/// <summary>
	/// Button for one customization category: type title, new-item badge and animator flags for
	/// lock, random pick and unlock level.
	/// </summary>
	public class CustomizeVehicleUpgradeCategoryButtonView : AbstractAnimatorView, ICustomizeVehicleUpgradeCategoryButtonView
	{
		[SerializeField] private Image _notificationImage;
		[SerializeField] private TextMeshProUGUI _quantityTextLabel;
		[SerializeField] private SimpleButton _selectButton;

		public event Action SelectButtonClicked;

		private string _carId;
		private string _enabledUpgradeId;
		/// <summary>
		/// Both levels start at 0, so IsLevelReached is true until a required level above the
		/// current one is set.
		/// </summary>
		private int _requiredVehicleLevel;
		private int _currentVehicleLevel;

		public IViewButton SelectButton
		{
			get
			{
				return _selectButton;
			}
		}

		protected override IEntityPresenter CreatePresenter()
		{
			return new CustomizeVehicleUpgradeCategoryButtonPresenter (this);
		}

		protected override void OnEnable()
		{
			base.OnEnable ();
			// Subscribed here and removed in OnDisable so re-enabling never adds a second handler.
			_selectButton.ButtonClicked += OnSelectButtonCliked;
		}

		protected override void OnDisable()
		{
			_selectButton.ButtonClicked -= OnSelectButtonCliked;
			base.OnDisable ();
		}

		public void SetCarId(string carId)
		{
			_carId = carId;
		}

		public void SetEnabledUpgradeId(string upgradeId)
		{
			_enabledUpgradeId = upgradeId;
		}

		public void SetUpgradeType(UpgradeType upgradeType)
		{
			// The button's text is a localization key built from the upgrade type, not a final
			// string.
			_selectButton.LocalizedText.SourceString = GarageKeyBuilder.BuildVehicleUpgradeTypeKey (upgradeType);
		}

		public void SetNewChildCount(ulong count)
		{
			// A count of 0 hides both the badge and the number; the text is still updated.
			_notificationImage.gameObject.SetActive (count != 0);
			_quantityTextLabel.gameObject.SetActive (count != 0);
			_quantityTextLabel.text = count.ToString ();
		}

		public void SetIsUseRandom(bool isUseRandom)
		{
			// IsUseRandom, IsLocked and IsLevelReached are animator parameter names and must match
			// the animator controller.
			AnimatorStateSaver.SetBool ("IsUseRandom", isUseRandom);
		}

		public void SetLocked(bool isLocked)
		{
			AnimatorStateSaver.SetBool ("IsLocked", isLocked);
		}

		public void SetRequiredVehicleLevel (int level)
		{
			_requiredVehicleLevel = level;
			UpdateIsLevelReachedParameter ();
		}

		public void SetCurrentVehicleLevel (int level)
		{
			_currentVehicleLevel = level;
			UpdateIsLevelReachedParameter ();
		}

		private void UpdateIsLevelReachedParameter ()
		{
			// Reached when equal: current 3 with required 3 gives true, current 2 with required 3
			// gives false.
			AnimatorStateSaver.SetBool ("IsLevelReached", _currentVehicleLevel >= _requiredVehicleLevel);
		}

		private void OnSelectButtonCliked ()
		{
			// With no subscriber the click is ignored.
			if (SelectButtonClicked != null)
			{
				SelectButtonClicked ();
			}
		}
	}
}
