/*
 * Presents a mission's suitcase award by passing only its IsExtra flag to the view; it keeps no
 * child views, so there is no cache to refresh.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views.Awards;

namespace ParkingMania2.Economy.Visualization.Presenters.Awards
{
    /// <summary>
    /// Suitcase of a mission's award.
    /// </summary>
    public class SuitcaseAwardPresenter : AbstractPresenter<SuitcaseAward, ISuitcaseAwardView>
    {
        public SuitcaseAwardPresenter(ISuitcaseAwardView view) : base(view) { }

        protected override void UpdateViewCache(SuitcaseAward model)
        {
        }

        protected override void SetViewFields(SuitcaseAward model)
        {
            _view.SetIsExtra(model.IsExtra);
        }
    }
}
