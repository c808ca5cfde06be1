/*
 * Binds one VehicleUpgradeCategory to its button view. SetViewFields pushes every field at once;
 * Changed repeats that, while each narrower model event rewrites only its own field through
 * SetViewField. The presenter also listens to the owning vehicle's level so that the current level
 * shown next to the unlock level stays current. Pressing the button queues only an
 * UpgradeTypeButtonClickEvent carrying the category's type.
 */
using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Button for one customization category: car, enabled upgrade, type, new count, random pick,
    /// lock and unlock level. Pressing it raises an upgrade type click for its type.
    /// </summary>
    public class CustomizeVehicleUpgradeCategoryButtonPresenter : AbstractPresenter<VehicleUpgradeCategory, ICustomizeVehicleUpgradeCategoryButtonView>
    {
        public CustomizeVehicleUpgradeCategoryButtonPresenter(ICustomizeVehicleUpgradeCategoryButtonView view)
            : base(view)
        {
        }

        /// <summary>
        /// No nested views to cache.
        /// </summary>
        protected override void UpdateViewCache(VehicleUpgradeCategory model)
        {
        }

        protected override void SetViewFields(VehicleUpgradeCategory model)
        {
            _view.SetCarId(model.CarId);
            _view.SetEnabledUpgradeId(GetEnabledUpgradeId());
            _view.SetUpgradeType(model.UpgradeType);
            // The int count is converted to ulong for the view; for example, 3 is shown as 3.
            _view.SetNewChildCount((ulong)model.NewCount);
            _view.SetIsUseRandom(model.IsUseRandom);
            _view.SetLocked(model.IsLocked);
            // Same level scale as the customize menu's unlock check: level index + 1.
            _view.SetRequiredVehicleLevel(model.UnlockLevel);
            // For example, a CurrentLevelIndex of 0 is shown as level 1.
            _view.SetCurrentVehicleLevel(1 + model.Vehicle.Upgradable.CurrentLevelIndex);
        }

        protected override void SubscribeEvents(VehicleUpgradeCategory model, ICustomizeVehicleUpgradeCategoryButtonView view)
        {
            base.SubscribeEvents(model, view);
            _model.Changed += OnChanged;
            _model.Unlocked += OnUnlocked;
            _model.NewCountChanged += OnNewCountChanged;
            _model.IsUseRandomChanged += OnIsUseRandomChanged;
            _model.EnabledUpgradeChanged += OnEnabledUpgradeChanged;
            // This subscribes to the vehicle's Upgradable, an object separate from the category,
            // so it must also be removed in UnsubscribeEvents or the vehicle keeps calling this
            // presenter.
            _model.Vehicle.Upgradable.LevelChanged += OnVehicleLevelChanged;
            _view.SelectButtonClicked += OnSelectButtonClicked;
        }

        protected override void UnsubscribeEvents(VehicleUpgradeCategory model, ICustomizeVehicleUpgradeCategoryButtonView view)
        {
            _model.Changed -= OnChanged;
            _model.Unlocked -= OnUnlocked;
            _model.NewCountChanged -= OnNewCountChanged;
            _model.IsUseRandomChanged -= OnIsUseRandomChanged;
            _model.EnabledUpgradeChanged -= OnEnabledUpgradeChanged;
            _model.Vehicle.Upgradable.LevelChanged -= OnVehicleLevelChanged;
            _view.SelectButtonClicked -= OnSelectButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        private string GetEnabledUpgradeId()
        {
            // Returns null when no upgrade is enabled, and the view receives that null.
            return _model.EnabledUpgrade != null ? _model.EnabledUpgrade.Id : null;
        }

        private void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }

        private void OnUnlocked(object sender, EventArgs eventArgs)
        {
            // Rereads IsLocked from the model rather than assuming the category is now unlocked.
            SetViewField(() => _view.SetLocked(_model.IsLocked));
        }

        /// <summary>
        /// Shows the count carried by the event rather than rereading the model.
        /// </summary>
        private void OnNewCountChanged(VehicleUpgradeCategory vehicleUpgradeCategory, int i)
        {
            SetViewField(() => _view.SetNewChildCount((ulong)i));
        }

        private void OnIsUseRandomChanged(bool isUseRandom)
        {
            SetViewField(() => _view.SetIsUseRandom(isUseRandom));
        }

        private void OnEnabledUpgradeChanged(VehicleUpgrade newUpgrade, VehicleUpgrade oldUpgrade)
        {
            // Both event arguments are ignored and the id is reread from the model.
            SetViewField(() => _view.SetEnabledUpgradeId(GetEnabledUpgradeId()));
        }

        private void OnVehicleLevelChanged(int level)
        {
            // The level argument is ignored; the index is reread and shifted by one, as in
            // SetViewFields.
            SetViewField(() => _view.SetCurrentVehicleLevel(1 + _model.Vehicle.Upgradable.CurrentLevelIndex));
        }

        private void OnSelectButtonClicked()
        {
            // Only the upgrade type travels in the event; the car id is not passed.
            GameEventSystem.Instance.AddEvent(new UpgradeTypeButtonClickEvent(_model.UpgradeType));
        }
    }
}
