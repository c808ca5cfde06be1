using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// A garbage collection: garbage picked up around the city is brought back to the start
    /// place, which is also the destination place.
    /// </summary>
    public class GarbageMissionView : AbstractFreerideMissionView, IGarbageMissionView
    {
        protected IParkingPlaceView _destinationView;

        public void SetDestinationView(IParkingPlaceView view)
        {
            _destinationView = view;
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new GarbageMissionPresenter(this);
        }
    }
}
