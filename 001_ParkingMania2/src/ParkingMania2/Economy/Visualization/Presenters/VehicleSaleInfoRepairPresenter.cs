/*
 * Keeps a repair view in step with a VehicleSaleInfo model: health, health points, broken state,
 * remaining broken time and vehicle parameters. SetViewFields sends four of these at once. Each
 * specific model event refreshes only the fields it concerns, while the general Changed event
 * reruns the full refresh. Health points are not part of SetViewFields. They are sent with the
 * flag true after initialization and on reactivation, and with false when health changes.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Vehicle sale info repair mvp presenter.
    /// </summary>
    public class VehicleSaleInfoRepairPresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoRepairView>, IVehicleSaleInfoRepairPresenter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleSaleInfoRepairPresenter(IVehicleSaleInfoRepairView view) : base(view)
        {
        }

        /// <summary>
        /// Initialize presenter.
        /// </summary>
        protected override void Initialize(VehicleSaleInfo model, IVehicleSaleInfoRepairView view)
        {
            base.Initialize(model, view);
            // Health points are sent separately from SetViewFields, with true, right after the
            // base initialization.
            _view.SetHealthPoints(_model.GetHealthPoints(), true);
        }

        /// <summary>
        /// Update view cache.
        /// </summary>
        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
        }

        /// <summary>
        /// Set view fields.
        /// </summary>
        protected override void SetViewFields(VehicleSaleInfo model)
        {
            _view.SetHealth(_model.Health);
            _view.SetIsBroken(_model.IsBrokenForGui);
            _view.SetBrokenRemainTime(model.BrokenRemainTime);
            _view.SetVehicleParams(model.VehicleParams);
        }

        /// <summary>
        /// Subscribe model and view events.
        /// </summary>
        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoRepairView view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
            model.HealthChanged += OnHealthChanged;
            model.VehicleBrokenForGuiChange += OnVehicleBrokenForGuiChange;
            model.ParamsChanged += OnParamsChanged;
        }

        /// <summary>
        /// Unsubscribe model and view events.
        /// </summary>
        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoRepairView view)
        {
            model.Changed -= OnChanged;
            model.HealthChanged -= OnHealthChanged;
            model.VehicleBrokenForGuiChange -= OnVehicleBrokenForGuiChange;
            model.ParamsChanged -= OnParamsChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// On active changed event handler.
        /// </summary>
        protected override void OnIsActiveChanged(bool isActive)
        {
            base.OnIsActiveChanged(isActive);
            if (isActive)
            {
                // Only activation resends the health points, again with true. Deactivation only
                // runs the base handling.
                _view.SetHealthPoints(_model.GetHealthPoints(), true);
            }
        }

        /// <summary>
        /// On vehicle broken for gui changed.
        /// </summary>
        protected virtual void OnVehicleBrokenForGuiChange(object sender, EventArgs eventArgs)
        {
            SetViewField(() =>
            {
                _view.SetIsBroken(_model.IsBrokenForGui);
            });
        }

        protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newHealth, float oldHealth)
        {
            SetViewField(() =>
            {
                // A health change updates three fields, not just health: the health points (with
                // false, unlike the true used at init and reactivation) and the remaining broken
                // time.
                _view.SetHealth(_model.Health);
                _view.SetHealthPoints(_model.GetHealthPoints(), false);
                _view.SetBrokenRemainTime(_model.BrokenRemainTime);
            });
        }

        protected virtual void OnChanged(object sender, EventArgs eventArgs)
        {
            // The general change event has no detail, so every field that SetViewFields covers is
            // resent.
            SetViewFields();
        }

        protected virtual void OnParamsChanged(object sender, SingleEventArgs<VehicleParameters> oldVehicleParams)
        {
            SetViewField(() =>
            {
                _view.SetVehicleParams(_model.VehicleParams);
            });
        }
    }
}
