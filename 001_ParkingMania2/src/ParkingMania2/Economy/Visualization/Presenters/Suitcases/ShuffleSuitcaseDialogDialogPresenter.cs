/*
 * Pairs the base suitcase dialog logic with a shuffle view and exposes it as
 * IShuffleSuitcaseDialogPresenter, adding no behaviour of its own.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views.Suitcases;

namespace ParkingMania2.Economy.Visualization.Presenters.Suitcases
{
    public class ShuffleSuitcaseDialogDialogPresenter : AbstractSuitcaseDialogPresenter<Suitcase, IShuffleSuitcaseDialogView>, IShuffleSuitcaseDialogPresenter
    {
        public ShuffleSuitcaseDialogDialogPresenter(IShuffleSuitcaseDialogView view) : base(view)
        {
        }
    }
}
