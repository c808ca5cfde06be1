using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// A cargo pickup: cargo is loaded at the start place and brought to the destination place.
    /// </summary>
    public class PickupMissionView : AbstractFreerideMissionView, IPickupMissionView
    {
        protected IParkingPlaceView _destinationView;

        public void SetDestinationView(IParkingPlaceView view)
        {
            _destinationView = view;
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new PickupMissionPresenter(this);
        }
    }
}
