/*
 * Drives a vehicle's top panel: id, broken state, health points, luxury bonus, whether the panel
 * is active, and a nested level-bar view. The level-bar view lives in a ViewCache that reads the
 * current _model through a lambda; it is created in Initialize, refreshed in UpdateViewCache and
 * destroyed in Uninitialize. Health and bonus are set with true at initialisation and on
 * activation, and with false when the model raises a change event.
 */
using System;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    public class VehicleSaleInfoTopPanelPresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoTopPanelView>,
                                                    IVehicleSaleInfoTopPanelPresenter
    {
        /// <summary>
        /// Holds the level-bar subview; it exists only between Initialize and Uninitialize.
        /// </summary>
        private ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarTopPanelView> _vehicleSaleInfoLevelBarView;

        public VehicleSaleInfoTopPanelPresenter(IVehicleSaleInfoTopPanelView view)
            : base(view)
        {
        }

        protected override void Initialize(VehicleSaleInfo model, IVehicleSaleInfoTopPanelView view)
        {
            base.Initialize(model, view);
            // The lambda reads _model each time it is called, so the cache follows the presenter's
            // current model rather than the argument captured here.
            _vehicleSaleInfoLevelBarView =
                new ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarTopPanelView>(() => _model);
            _view.SetHealthPoints(model.GetHealthPoints(), true);
            // BonusForLuxery is cast to long before it reaches the view.
            _view.SetBonusForLuxury((long)_model.BonusForLuxery, true);
        }

        protected override void Uninitialize(VehicleSaleInfo model, IVehicleSaleInfoTopPanelView view)
        {
            // The nested view is destroyed before base teardown, while the model is still
            // attached.
            _vehicleSaleInfoLevelBarView.DestroyView();
            _vehicleSaleInfoLevelBarView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
            _vehicleSaleInfoLevelBarView.UpdateViewCache();
        }

        protected override void SetViewFields(VehicleSaleInfo model)
        {
            _view.SetCarId(model.Id);
            _view.SetIsBroken(model.IsBrokenForGui);
            // Passes the cached level-bar view to the panel, so UpdateViewCache must have run for
            // the current model first.
            _view.SetVehicleSaleInfoLevelBarView(_vehicleSaleInfoLevelBarView.View);
            _view.SetActive(model.IsSelected);
        }


        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoTopPanelView view)
        {
            base.SubscribeEvents(model, view);
            model.HealthChanged += OnHealthChanged;
            model.VehicleBrokenForGuiChange += OnVehicleBrokenChange;
            model.SelectionChanged += OnSelectionChanged;
            model.ParamsChanged += OnVehicleParamsChanged;
        }

        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoTopPanelView view)
        {
            model.HealthChanged -= OnHealthChanged;
            model.VehicleBrokenForGuiChange -= OnVehicleBrokenChange;
            model.SelectionChanged -= OnSelectionChanged;
            model.ParamsChanged -= OnVehicleParamsChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// True whenever the garage reports at least one possible upgrade for this vehicle.
        /// </summary>
        protected bool GetUpgradePossibleUpgradeActive()
        {
            return GetUpgradePossibleUpgradeCount() != 0;
        }

        protected ulong GetUpgradePossibleUpgradeCount()
        {
            return PlayerManager.Instance.Player.Garage.GetPossibleUpgradeCount(_model);
        }

        /// <summary>
        /// On activation, health and bonus are pushed again with true; the broken state is
        /// refreshed on both activation and deactivation.
        /// </summary>
        protected override void OnIsActiveChanged(bool isActive)
        {
            base.OnIsActiveChanged(isActive);
            if (isActive)
            {
                _view.SetHealthPoints(_model.GetHealthPoints(), true);
                _view.SetBonusForLuxury((long)_model.BonusForLuxery, true);
            }
            _view.SetIsBroken(_model.IsBrokenForGui);
        }


        protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newHealth, float oldHealth)
        {
            SetViewField(() => _view.SetHealthPoints(_model.GetHealthPoints(), false));
        }

        /// <summary>
        /// Unlike the other handlers, this sets the active state directly rather than through
        /// SetViewField.
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, EventArgs eventArgs)
        {
            _view.SetActive(_model.IsSelected);
        }

        protected virtual void OnVehicleBrokenChange(object sender, EventArgs eventArgs)
        {
            SetViewField(() => _view.SetIsBroken(_model.IsBrokenForGui));
        }

        /// <summary>
        /// Only the luxury bonus is refreshed when vehicle parameters change; the event's payload
        /// is not used.
        /// </summary>
        protected virtual void OnVehicleParamsChanged(object sender, SingleEventArgs<VehicleParameters> singleEventArgs)
        {
            SetViewField(() => _view.SetBonusForLuxury((long)_model.BonusForLuxery, false));
        }
    }
}
