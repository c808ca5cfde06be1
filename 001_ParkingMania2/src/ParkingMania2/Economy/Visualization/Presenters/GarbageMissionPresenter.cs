/*
 * Adds garbage delivery to the freeride mission flow. The presenter keeps a view of the mission's
 * destination parking place and listens for the player parking there. If the mission is active at
 * that moment, the garbage items owned by the parked vehicle in the player's city go to the
 * mission's PutItemsToDestination. Start, finish and fail handling stay in the freeride base
 * class. The destination view is fetched on initialize and again on each cache update, and cleared
 * on uninitialize.
 */
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Presenters.Missions;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Runs a garbage collection. When the player parks at the destination (the start place)
    /// while the mission is active, the garbage in the vehicle is delivered there.
    /// </summary>
    public class GarbageMissionPresenter : AbstractFreerideMissionPresenter<GarbageMission, IGarbageMissionView>
    {
        /// <summary>
        /// Destination parking place view. It is subscribed for PlayerParked and passed to the view
        /// as the destination.
        /// </summary>
        protected IParkingPlaceView _destinationView;

        public GarbageMissionPresenter(IGarbageMissionView view)
            : base(view)
        {
        }

        protected override void Initialize(GarbageMission model, IGarbageMissionView view)
        {
            base.Initialize(model, view);
            _destinationView = ViewFactory.GetOrCreateView<IEntity, IParkingPlaceView>(model.Destination);
        }

        protected override void Uninitialize(GarbageMission model, IGarbageMissionView view)
        {
            _destinationView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(GarbageMission model)
        {
            base.UpdateViewCache(model);
            // Fetched again on every cache update, in step with the base class re-fetching the
            // start place view.
            _destinationView = ViewFactory.GetOrCreateView<IEntity, IParkingPlaceView>(model.Destination);
        }

        protected override void SetViewFields(GarbageMission model)
        {
            base.SetViewFields(model);
            _view.SetDestinationView(_destinationView);
        }

        protected override void SubscribeEvents(GarbageMission model, IGarbageMissionView view)
        {
            base.SubscribeEvents(model, view);
            // Attached after the base subscriptions and detached before the base ones, mirroring
            // the order.
            _destinationView.PlayerParked += OnDestinationParked;
        }

        protected override void UnsubscribeEvents(GarbageMission model, IGarbageMissionView view)
        {
            _destinationView.PlayerParked -= OnDestinationParked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnDestinationParked(object sender, SingleEventArgs<VehicleSaleInfo> e)
        {
            // Parking at the destination while the mission is not active has no effect.
            if (_model.IsActive)
            {
                // Only items whose owner is the parked vehicle (e.Data) and whose type is Garbage
                // are selected. The Where is deferred, so the filter runs when
                // PutItemsToDestination enumerates it.
                var garbage = PlayerManager.Instance.Player.City.GetItemsByOwner(e.Data)
                    .Where(item => item.ItemQuantity.ItemType == ItemType.Garbage);
                _model.PutItemsToDestination(garbage);
            }
        }
    }
}
