/*
 * Unity view for one vehicle in the cars window, paired with a VehicleSaleInfoGarageMenuPresenter.
 * Most setters either toggle an animator boolean or write a label. Several values arrive one at a
 * time and are combined from cached fields: health and health points drive the health bar, broken
 * total and remaining time drive the repair bar, and collected and required cards make the card
 * label. Because each setter redraws from both cached values, the presenter may call each pair in
 * either order. Child views such as the vehicle preview and the level bar are parented into this
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.Presenter.Menu;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// Vehicle entry in the cars window: name, preview, health, luxury bonus, level stars and card
    /// progress, repair progress, upgrade badges, the purchase status and the select-or-buy button.
    /// </summary>
    public class VehicleSaleInfoGarageMenuView : AbstractAnimatorView, IVehicleSaleInfoGarageMenuView
    {
        [SerializeField] private SimpleButton _selectButton;
        [SerializeField] private LocalizedText _vehicleNameText;
        [SerializeField] private RawImage _carPreviewImage;
        [SerializeField] private HealthProgressBarWidget _healthProgressBarWidget;
        [SerializeField] private TextMeshProUGUI _moneyBonusParameterLabel;
        [SerializeField] private LevelStarsWidget _levelStarsWidget;
        [SerializeField] private TextMeshProUGUI _requiredCardLabel;
        [SerializeField] private ProgressBar _repairProgressBar;
        [SerializeField] private TextMeshProUGUI _brokenRemainTimeLabel;
        [SerializeField] private Image _notificationImage;
        [SerializeField] private TextMeshProUGUI _notificationCountLabel;
        [SerializeField] private GameObject _upgradePossibleBadge;
        [SerializeField] private TextMeshProUGUI _upgradePossibleCountLabel;
        [SerializeField] private CommandDataWidget _purchaseCommandDataWidget;
        [SerializeField] private Transform _vehicleSaleInfoLevelBarViewRoot;
        [SerializeField] private GameObject _newBadge;

        /// <summary>
        /// Cached so each half-update can redraw its widget; all start at 0 until their setters
        /// run.
        /// </summary>
        private float _health;
        private int _healthPoints;
        private float _brokenTotalTime;
        private float _brokenRemainTime;
        private int _collectedCardToNextLevel;
        private int _requiredCardToNextLevel;

        public IViewButton SelectButton
        {
            get { return _selectButton; }
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleSaleInfoGarageMenuPresenter(this);
        }

        public void SetVehicleObjectPreviewView(IVehicleObjectPreviewView view)
        {
            // The preview is parented under this entry; what the player sees is its texture.
            UGUITools.AddChild(transform, view.ToAbstractView().transform, false);
            // The cast requires GetPreviewTexture to return a Texture.
            _carPreviewImage.texture = (Texture)view.GetPreviewTexture();
        }

        public void SetCarId(string carId)
        {
            // The name label gets a localization key built from the car id, not the displayed
            // name.
            _vehicleNameText.SourceString = GarageKeyBuilder.BuildVehicleNameKey(carId);
        }

        public void SetIsSelected(bool isSelected)
        {
            AnimatorStateSaver.SetBool("IsSelected", isSelected);
        }

        public void SetIsLocked(bool isLocked)
        {
            AnimatorStateSaver.SetBool("IsLocked", isLocked);
        }

        public void SetVehicleParams(VehicleParameters vehicleParams)
        {
            // The entry shows no parameter bars; the health and luxury bonus taken from the
            // parameters come through their own setters.
        }

        public void SetHealth(float health)
        {
            _health = health;
            // The bar is redrawn with the new health and the cached points; SetHealthPoints does
            // the same the other way round.
            _healthProgressBarWidget.SetHealth(_health, _healthPoints);
        }

        public void SetHealthPoints(int healthPoints)
        {
            _healthPoints = healthPoints;
            _healthProgressBarWidget.SetHealth(_health, _healthPoints);
        }

        public void SetBonusForLuxury(long bonusForLuxury)
        {
            // Shown as a percentage, e.g. 25 becomes "25%".
            _moneyBonusParameterLabel.text = string.Format("{0}%", bonusForLuxury);
        }

        public void SetIsBroken(bool isBroken)
        {
            // IsSelected, IsLocked and IsBroken are animator parameter names and must match the
            // animator controller.
            AnimatorStateSaver.SetBool("IsBroken", isBroken);
        }

        public void SetBrokenTotalTime(float time)
        {
            _brokenTotalTime = time;
            UpdateRepairProgressBar();
        }

        public void SetBrokenRemainTime(float time)
        {
            _brokenRemainTime = time;
            // The label shows the remaining time through TextFormatter, and the bar is then
            // recomputed from it and the cached total.
            _brokenRemainTimeLabel.text = UGUI.Helper.TextFormatter.Instance.FormatTimeHhMmSs(time);
            UpdateRepairProgressBar();
        }

        public void SetRemainCardsToNextLevel(int count)
        {
            // Only a count of exactly 0 puts the stars into the waiting-for-upgrade state; the
            // count itself is not shown.
            _levelStarsWidget.SetIsWaitUpgrade(count == 0);
        }

        public void SetRequiredCardToNextLevel(int count)
        {
            _requiredCardToNextLevel = count;
            UpdateRequiredCardsLabel();
        }

        public void SetCollectedCardToNextLevel(int count)
        {
            _collectedCardToNextLevel = count;
            UpdateRequiredCardsLabel();
        }

        public void SetCurrentLevel(int level)
        {
            _levelStarsWidget.SetCurrentLevel(level);
        }

        public void SetMaxLevel(int level)
        {
            _levelStarsWidget.SetMaxLevel(level);
        }

        public void SetUpgradeNotificationActive(bool active, ulong count)
        {
            _notificationImage.gameObject.SetActive(active);
            // The count text is set whether or not the badge is active.
            _notificationCountLabel.text = count.ToString();
        }

        public void SetUpgradePossibleUpgradeActive(bool active, ulong count)
        {
            _upgradePossibleBadge.SetActive(active);
            _upgradePossibleCountLabel.text = count.ToString();
        }

        public void SetCanPurchaseCommandData(ICommandData commandData)
        {
            // How the purchase command's data is displayed is left to CommandDataWidget.
            _purchaseCommandDataWidget.SetCommandData(commandData);
        }

        public void SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarGarageMenuView view)
        {
            // Each call parents one more level bar under the root.
            _vehicleSaleInfoLevelBarViewRoot.AddChild(view.ToAbstractView().transform, false);
        }

        public void SetIsShowed(bool isShowed)
        {
            // The presenter passes the vehicle's IsNew, so the badge marks a vehicle not yet seen.
            _newBadge.SetActive(isShowed);
        }

        private void UpdateRequiredCardsLabel()
        {
            // Collected 3 of required 10 shows as "3/10".
            _requiredCardLabel.text = string.Format("{0}/{1}", _collectedCardToNextLevel, _requiredCardToNextLevel);
        }

        /// <summary>
        /// Share of the repair time already elapsed: a total of 600 with 150 remaining gives 0.75.
        /// </summary>
        private void UpdateRepairProgressBar()
        {
            // Total minus remaining, divided by total: a remaining time equal to the total gives
            // 0, and a remaining time of 0 gives 1.
            _repairProgressBar.Value = (_brokenTotalTime - _brokenRemainTime) / _brokenTotalTime;
        }
    }
}
