using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// A taxi trip: passengers wait at the start place and are driven to the destination place.
    /// </summary>
    public class TaxiMissionView : AbstractFreerideMissionView, ITaxiMissionView
    {
        protected IParkingPlaceView _destinationView;

        public void SetDestinationView(IParkingPlaceView view)
        {
            _destinationView = view;
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new TaxiMissionPresenter(this);
        }
    }
}
