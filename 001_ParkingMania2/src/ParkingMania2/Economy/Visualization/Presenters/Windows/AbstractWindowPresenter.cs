/*
 * Base for window presenters whose model is the Player; it overrides UpdateViewCache and
 * SetViewFields with empty bodies, so a derived window overrides only the steps it needs.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    public abstract class AbstractWindowPresenter<U> : AbstractPresenter<Player, U>,
                                                       IAbstractWindowPresenter
                                                       where U : IAbstractWindowView
    {
        protected AbstractWindowPresenter(U view) : base(view) { }

        protected override void UpdateViewCache(Player model)
        {
        }

        protected override void SetViewFields(Player model)
        {
        }
    }
}
