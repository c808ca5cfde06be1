/*
 * Binds the shared suitcase dialog behaviour to a roulette view over a plain Suitcase model and
 * adds nothing to the base presenter.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views.Suitcases;

namespace ParkingMania2.Economy.Visualization.Presenters.Suitcases
{
    public class RouletteSuitcaseDialogPresenter: AbstractSuitcaseDialogPresenter<Suitcase, IRouletteSuitcaseDialogView>
    {
        public RouletteSuitcaseDialogPresenter(IRouletteSuitcaseDialogView view) : base(view)
        {
        }
    }
}
