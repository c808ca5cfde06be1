/*
 * Base presenter that redraws the whole view of a Player model whenever the player raises Changed.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    public abstract class AbstractPlayerMapMarkersPresenter<T, U> : AbstractPresenter<T, U>, IAbstractPlayerMapMarkersPresenter
        where T : Player
        where U : IAbstractPlayerMapMarkersView
    {
        protected AbstractPlayerMapMarkersPresenter(U view) : base(view)
        {
        }

        protected override void SubscribeEvents(T model, U view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
        }

        /// <summary>
        /// Removes the handler before the base unsubscribes, the reverse of SubscribeEvents.
        /// </summary>
        protected override void UnsubscribeEvents(T model, U view)
        {
            model.Changed -= OnChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }
    }
}
