/*
 * Presents a pickup mission: on top of the shared freeride mission behaviour, it watches the
 * destination parking place's view and the garage's vehicle selection. Parking at the start place
 * while the mission is active loads the start place's items into the vehicle, and parking at the
 * destination hands the vehicle's items to the mission. The destination view is cached in
 * Initialize and replaced in UpdateViewCache, and SubscribeEvents reads that cached view, so it
 * has to be set first.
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
    public class PickupMissionPresenter : AbstractFreerideMissionPresenter<PickupMission, IPickupMissionView>,
        IPickupMissionPresenter
    {
        /// <summary>
        /// Parking place view of the mission's destination; null after Uninitialize.
        /// </summary>
        protected IParkingPlaceView _destinationView;

        public PickupMissionPresenter(IPickupMissionView view)
            : base(view)
        {
        }
        protected override void Initialize(PickupMission model, IPickupMissionView view)
        {
            base.Initialize(model, view);
            _destinationView = GetOrCreateDestinationView(model.Destination);
        }
        protected override void Uninitialize(PickupMission model, IPickupMissionView view)
        {
            _destinationView = null;
            base.Uninitialize(model, view);
        }
        protected override void UpdateViewCache(PickupMission model)
        {
            base.UpdateViewCache(model);
            UpdateDestinationView(model.Destination);
        }
        protected override void SubscribeEvents(PickupMission mission, IPickupMissionView view)
        {
            base.SubscribeEvents(mission, view);
            _destinationView.PlayerParked += OnDestinationParked;
            var garage = PlayerManager.Instance.Player.Garage;
            // A change of the selected vehicle re-runs the full field refresh for this mission.
            garage.SelectedVehicleChanged += OnVehicleChanged;
        }
        protected override void UnsubscribeEvents(PickupMission mission, IPickupMissionView view)
        {
            _destinationView.PlayerParked -= OnDestinationParked;
            var garage = PlayerManager.Instance.Player.Garage;
            garage.SelectedVehicleChanged -= OnVehicleChanged;
            base.UnsubscribeEvents(mission, view);
        }

        protected virtual IParkingPlaceView GetOrCreateDestinationView(ParkingPlace destination)
        {
            return ViewFactory.GetOrCreateView<IEntity, IParkingPlaceView>(destination);
        }
        protected virtual void UpdateDestinationView(ParkingPlace destination)
        {
            _destinationView = GetOrCreateDestinationView(destination);
        }
        /// <summary>
        /// Moves only items whose owner is the start place; items already held by another owner are
        /// left where they are.
        /// </summary>
        private void PutItemsToVehicle(VehicleSaleInfo vehicle)
        {
            foreach (ItemQuantityWorldObject item in _model.Items.Where(o => o.Owner == _model.StartPlace))
            {
                _model.PutItemToVehicle(vehicle, item);
            }
        }
        protected override void OnStartPlaceParked(object sender, SingleEventArgs<VehicleSaleInfo> e)
        {
            // Items are loaded only while the mission is active, and the base handler runs in
            // every case after that.
            if (_model.IsActive)
            {
                PutItemsToVehicle(e.Data);
            }
            base.OnStartPlaceParked(sender, e);
        }
        protected virtual void OnDestinationParked(object sender, SingleEventArgs<VehicleSaleInfo> e)
        {
            if(_model.IsActive)
            {
                // Items are looked up with the parked vehicle as owner, so only cargo carried by
                // that vehicle is passed to the mission.
                var parkingVehicle = PlayerManager.Instance.Player.City.GetItemsByOwner(e.Data);
                _model.PutItemsToDestination(parkingVehicle);
            }
        }
        protected virtual void OnVehicleChanged(object sender, System.EventArgs e)
        {
            SetViewFields(_model);
        }
    }
}
