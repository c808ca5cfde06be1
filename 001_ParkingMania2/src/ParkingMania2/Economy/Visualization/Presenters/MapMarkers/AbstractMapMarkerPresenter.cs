/*
 * Base for map-marker presenters. SetViewFields pushes a marker type string and a clamping flag,
 * both supplied by subclasses through the abstract getters. UpdateViewCache does nothing.
 */
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    public abstract class AbstractMapMarkerPresenter<T, U> : AbstractPresenter<T, U>, IAbstractMapMarkerPresenter
        where T : IEntity
        where U : IAbstractMapMarkerView
    {
        protected abstract string GetMarkerType();
        protected abstract bool GetCanBeClamped();
        protected AbstractMapMarkerPresenter(U view) : base(view)
        {
        }

        protected override void UpdateViewCache(T model)
        {
        }

        /// <summary>
        /// Overrides call this first, so type and clamping are set before their own fields.
        /// </summary>
        protected override void SetViewFields(T model)
        {
            _view.SetType(GetMarkerType());
            _view.SetCanBeClamped(GetCanBeClamped());
        }
    }
}
