/*
 * Base for presenters of one vehicle skin colour, with a VehicleUpgradeColor as the model.
 * SetViewFields sends the colour index and the locked flag. The model's Unlocked event refreshes
 * only the locked flag, and the view's click raises a select event carrying the model. Both
 * handlers are attached after the base subscription and detached before the base unsubscription,
 * so derived presenters inherit this wiring.
 */
using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Base of the skin colour swatches: a swatch shows its colour, is inactive while the colour
    /// is locked, and a click selects the colour.
    /// </summary>
    public abstract class AbstractVehicleSkinColorPresenter<TModel, TView> : AbstractPresenter<TModel, TView>
        where TModel : VehicleUpgradeColor
        where TView : IAbstractVehicleSkinColorView
    {
        protected AbstractVehicleSkinColorPresenter(TView view) : base(view) { }

        protected override void UpdateViewCache(TModel model)
        {
        }

        protected override void SetViewFields(TModel model)
        {
            _view.SetColorIndex(model.Index);
            _view.SetIsInactive(model.IsLocked);
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);
            model.Unlocked += OnUnlocked;
            view.Clicked += OnClicked;
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            model.Unlocked -= OnUnlocked;
            view.Clicked -= OnClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnUnlocked(object sender, EventArgs eventArgs)
        {
            // Reads IsLocked again rather than assuming false, so the view follows the model's
            // current value.
            SetViewField(() => _view.SetIsInactive(_model.IsLocked));
        }

        protected virtual void OnClicked(object sender, EventArgs eventArgs)
        {
            // No lock check is made here, so a click on a locked colour raises the select event
            // too.
            GameEventSystem.Instance.AddEvent(new SelectSkinColorControlEvent(_model));
        }
    }
}
