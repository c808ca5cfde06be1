/*
 * Keeps an upgrade object's view showing the upgrade's selected colour index. The index is written
 * when all fields are set, and again through SetViewField each time the upgrade raises
 * SelectedColorIndexChanged. Subclasses choose the concrete view type and may override the change
 * handler.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Base of the upgrade object presenters: the object shows the upgrade's selected colour.
    /// </summary>
    public abstract class AbstractVehicleUpgradeObjectPresenter<TView> : AbstractPresenter<VehicleUpgrade, TView>
        where TView : IAbstractVehicleUpgradeObjectView
    {
        protected AbstractVehicleUpgradeObjectPresenter(TView view) : base(view) { }

        protected override void UpdateViewCache(VehicleUpgrade model)
        {
        }

        protected override void SetViewFields(VehicleUpgrade model)
        {
            _view.SetColorIndex(model.SelectedColorIndex);
        }

        protected override void SubscribeEvents(VehicleUpgrade model, TView view)
        {
            base.SubscribeEvents(model, view);
            // Subscribes after the base and unsubscribes before it, so the handler is only
            // attached while the base subscriptions are in place.
            model.SelectedColorIndexChanged += OnSelectedColorIndexChanged;
        }

        protected override void UnsubscribeEvents(VehicleUpgrade model, TView view)
        {
            model.SelectedColorIndexChanged -= OnSelectedColorIndexChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnSelectedColorIndexChanged(VehicleUpgrade vehicleUpgrade, int colorIndex)
        {
            // Uses the colour index carried by the event, not a fresh read of the model.
            SetViewField(() => _view.SetColorIndex(colorIndex));
        }
    }
}
