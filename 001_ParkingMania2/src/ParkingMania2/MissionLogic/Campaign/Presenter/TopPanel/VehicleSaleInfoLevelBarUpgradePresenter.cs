/*
 * Shows whether the currently selected component of a vehicle can still be upgraded, as a count of
 * 0 or 1 and as a fraction of the vehicle's maximum upgraded count. It overrides the base
 * remaining-cards figure while a component is selected, and refreshes its values when the
 * selection changes or a component level changes.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    public class VehicleSaleInfoLevelBarUpgradePresenter :
        AbstractVehicleSaleInfoLevelBarPresenter<VehicleSaleInfo, IVehicleSaleInfoLevelBarUpgradeView>,
        IVehicleSaleInfoLevelBarUpgradePresenter
    {
        public VehicleSaleInfoLevelBarUpgradePresenter(IVehicleSaleInfoLevelBarUpgradeView view)
            : base(view)
        {
        }

        protected override void SetViewFields(VehicleSaleInfo model)
        {
            base.SetViewFields(model);
            _view.SetCanUpgradeComponentCount(GetUpgradedUpgradeComponentCount());
            // Example: count 1 with a maximum of 8 gives 0.125; a count of 0 gives 0.
            _view.SetCanUpgradeLevelProgress(GetUpgradedUpgradeComponentCount() / (float)_model.GetComponentMaxUpgradedCount());
        }

        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoLevelBarUpgradeView view)
        {
            base.SubscribeEvents(model, view);
            // Selection is tracked on _model, the same object passed in as model, and is removed
            // again in UnsubscribeEvents before base teardown.
            _model.SelectedComponentChanged += OnSelectedComponentChanged;
        }

        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoLevelBarUpgradeView view)
        {
            _model.SelectedComponentChanged -= OnSelectedComponentChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// With no selected component the base result is kept. Otherwise an unlocked component
        /// gives int.MaxValue and a locked one gives 0.
        /// </summary>
        protected override int GetRemainCardsToNextLevel()
        {
            if (_model.SelectedComponent == null)
                return base.GetRemainCardsToNextLevel();

            return !_model.SelectedComponent.IsLocked
                       ? int.MaxValue
                       : 0;
        }

        /// <summary>
        /// Returns 1 only when a component is selected and its level index is below its max level.
        /// Example: index 2 with max 5 gives 1; index 5 with max 5 gives 0.
        /// </summary>
        private int GetUpgradedUpgradeComponentCount()
        {
            return _model.SelectedComponent == null || _model.SelectedComponent.Upgradable.CurrentLevelIndex >= _model.SelectedComponent.Upgradable.MaxLevel
                       ? 0
                       : 1;
        }

        /// <summary>
        /// A new selection changes all three values, including the remaining-cards figure from
        /// GetRemainCardsToNextLevel.
        /// </summary>
        protected virtual void OnSelectedComponentChanged(VehicleComponent vehicleComponent, VehicleComponent component)
        {
            SetViewField(() =>
                             {
                                 _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
                                 _view.SetCanUpgradeComponentCount(GetUpgradedUpgradeComponentCount());
                                 _view.SetCanUpgradeLevelProgress(GetUpgradedUpgradeComponentCount() / (float)_model.GetComponentMaxUpgradedCount());
                             });
        }

        /// <summary>
        /// Base handling runs first; only the upgrade count and progress are refreshed here, since
        /// the selected component's level may have reached its maximum.
        /// </summary>
        protected override void OnVehicleComponentLevelChanged(int currentLevelIndex)
        {
            base.OnVehicleComponentLevelChanged(currentLevelIndex);
            SetViewField(() =>
                             {
                                 _view.SetCanUpgradeComponentCount(GetUpgradedUpgradeComponentCount());
                                 _view.SetCanUpgradeLevelProgress(GetUpgradedUpgradeComponentCount() /
                                                                  (float)_model.GetComponentMaxUpgradedCount());
                             });
        }
    }
}
