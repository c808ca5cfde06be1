/*
 * Keeps a garage vehicle view in step with a VehicleSaleInfo model: vehicle parameters, health,
 * selection and the set of installed upgrade views. Upgrade views live in _vehicleUpgradeViews, a
 * ViewCacheList keyed by upgrade id, which SetViewFields installs in full and
 * OnVehicleUpgradeEnabledChanged adds to or removes from one upgrade at a time. The presenter
 * listens to EnabledChanged on every upgrade of every category, not only the enabled ones, so an
 * upgrade enabled later still reaches the view. The cache is not created here, so it must already
 * be assigned before UpdateViewCache, SetViewFields or Uninitialize runs.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    public abstract class AbstractVehicleObjectPresenter<U> : 
        AbstractPresenter<VehicleSaleInfo, U>, 
        IAbstractVehicleObjectPresenter
            where U : Views.Garage.IAbstractVehicleObjectView
    {
        /// <summary>
        /// Cache of upgrade views, one per upgrade id; subclasses supply the views through
        /// GetOrCreateVehicleUpgradeView.
        /// </summary>
        protected ViewCacheList<VehicleUpgrade, Views.Garage.IAbstractVehicleUpgradeObjectView> _vehicleUpgradeViews;

        protected abstract Views.Garage.IAbstractVehicleUpgradeObjectView GetOrCreateVehicleUpgradeView(VehicleUpgrade vehicleUpgrade);

        protected AbstractVehicleObjectPresenter(U view) : base(view)
        {
        }

        /// <summary>
        /// Destroys the cached upgrade views and drops the list before base teardown, so a
        /// presenter that is initialised again needs a fresh cache.
        /// </summary>
        protected override void Uninitialize(VehicleSaleInfo model, U view)
        {
            _vehicleUpgradeViews.DestroyViews();
            _vehicleUpgradeViews = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
            _vehicleUpgradeViews.UpdateViewsCache();
        }

        /// <summary>
        /// The cache is brought up to date first, so the loop installs every view the cache now
        /// holds.
        /// </summary>
        protected override void SetViewFields(VehicleSaleInfo model)
        {
            _vehicleUpgradeViews.SetViews();
            _view.SetVehicleParams(model.VehicleParams);
            _view.SetHealth(_model.Health);
            _view.SetIsSelected(_model.IsSelected);
            foreach (var v in _vehicleUpgradeViews.ViewList)
            {
                _view.InstallVehicleUpgradeView(v);
            }
        }

        /// <summary>
        /// Base subscriptions run first here and last in UnsubscribeEvents, so teardown mirrors
        /// setup.
        /// </summary>
        protected override void SubscribeEvents(VehicleSaleInfo model, U view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
            model.ParamsChanged += OnVehicleParamsChanged;
            model.HealthChanged += OnHealthChanged;
            model.SelectionChanged += OnSelectionChanged;
            // Walks all upgrades in all categories, so enabling or disabling any of them is seen,
            // whatever its current state.
            foreach (VehicleUpgrade vehicleUpgrade in _model.UpgrageCategories.SelectMany(cat => cat.Upgrades))
            {
                vehicleUpgrade.EnabledChanged += OnVehicleUpgradeEnabledChanged;
            }
        }

        protected override void UnsubscribeEvents(VehicleSaleInfo model, U view)
        {
            model.Changed -= OnChanged;
            model.ParamsChanged -= OnVehicleParamsChanged;
            model.HealthChanged -= OnHealthChanged;
            model.SelectionChanged -= OnSelectionChanged;
            // Must walk the same upgrades as SubscribeEvents, or handlers stay attached to
            // upgrades after the presenter is torn down.
            foreach (VehicleUpgrade vehicleUpgrade in _model.UpgrageCategories.SelectMany(cat => cat.Upgrades))
            {
                vehicleUpgrade.EnabledChanged -= OnVehicleUpgradeEnabledChanged;
            }
            base.UnsubscribeEvents(model, view);
        }

        private IEnumerable<VehicleUpgrade> GetVehicleUpgrades()
        {
            return
                _model.UpgrageCategories.SelectMany(cat => cat.Upgrades).Where(v => v.IsEnabled).ToArray();
        }

        protected virtual void OnChanged(object sender, EventArgs e)
        {
            SetViewFields();
        }

        protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newHealth, float oldHealth)
        {
            // Reads _model.Health rather than the newHealth argument, so the view shows the
            // model's current value.
            SetViewField(() => _view.SetHealth(_model.Health));
        }

        protected virtual void OnVehicleParamsChanged(object sender, SingleEventArgs<VehicleParameters> oldVehicleParams)
        {
            // Rereads _model.VehicleParams, since the event carries the previous params.
            SetViewField(() => _view.SetVehicleParams(_model.VehicleParams));
        }

        protected virtual void OnSelectionChanged(object sender, EventArgs eventArgs)
        {
            SetViewField(() => _view.SetIsSelected(_model.IsSelected));
        }

        /// <summary>
        /// Adds or removes a single upgrade view when one upgrade is enabled or disabled, without
        /// rebuilding the whole list.
        /// </summary>
        protected virtual void OnVehicleUpgradeEnabledChanged(object sender, SingleEventArgs<bool> singleEventArgs)
        {
            SetViewField(() =>
                             {
                                 var vehicleUpgrade = sender as VehicleUpgrade;
                                 var enabled = singleEventArgs.Data;
                                 if (enabled)
                                 {
                                     // The id check keeps a repeated "enabled" event from adding
                                     // and installing a second view for the same upgrade.
                                     if (!_vehicleUpgradeViews.ContainsViewId(vehicleUpgrade.Id))
                                     {
                                         _vehicleUpgradeViews.AddModel(vehicleUpgrade);
                                         var view = _vehicleUpgradeViews.GetViewById(vehicleUpgrade.Id);
                                         _view.InstallVehicleUpgradeView(view);
                                     }
                                 }
                                 else
                                 {
                                     if (_vehicleUpgradeViews.ContainsViewId(vehicleUpgrade.Id))
                                     {
                                         // The view is fetched and uninstalled before RemoveModel,
                                         // because after removal it can no longer be found by id.
                                         var view = _vehicleUpgradeViews.GetViewById(vehicleUpgrade.Id);
                                         _view.UninstallVehicleUpgradeView(view);
                                         _vehicleUpgradeViews.RemoveModel(vehicleUpgrade);
                                     }
                                 }
                             });
        }
    }
}
