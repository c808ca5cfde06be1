/*
 * Keeps a health display in step with a VehicleSaleInfo. SetViewFields shows the current health
 * points as both the old and the new value, so the first display shows no change, and each later
 * HealthChanged event passes the points converted from the old and the new health. The
 * subscription lives between SubscribeEvents and UnsubscribeEvents.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    /// <summary>
    /// Shows the health points of the vehicle in play; a health change passes the points before
    /// and after it.
    /// </summary>
    public class VehicleSaleInfoHudPresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoHudView>
    {
        public VehicleSaleInfoHudPresenter(IVehicleSaleInfoHudView view) : base(view) { }

        /// <summary>
        /// No child views are cached, so there is nothing to update.
        /// </summary>
        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
        }

        protected override void SetViewFields(VehicleSaleInfo model)
        {
            var healthPoints = model.GetHealthPoints();
            _view.SetHealthPoints(healthPoints, healthPoints);
        }

        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoHudView view)
        {
            base.SubscribeEvents(model, view);
            model.HealthChanged += OnHealthChanged;
        }

        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoHudView view)
        {
            model.HealthChanged -= OnHealthChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newHealth, float oldHealth)
        {
            // The handler receives newHealth before oldHealth, but the view is given the old
            // points first and the new points second.
            SetViewField(() => _view.SetHealthPoints(_model.GetHealthPoints(oldHealth), _model.GetHealthPoints(newHealth)));
        }
    }
}
