/*
 * Presents a taxi mission: it caches the view of the destination parking place, hands that view to
 * the mission view on each refresh, and listens for the player parking there. Parking at the
 * destination runs the mission's CanFinish command, while the base reaction to can-finish changes
 * is turned off. The cached view is set in Initialize and replaced in UpdateViewCache, and
 * SubscribeEvents reads it, so it has to be set before subscribing.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Presenters.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    public class TaxiMissionPresenter: AbstractFreerideMissionPresenter<TaxiMission, ITaxiMissionView>, ITaxiMissionPresenter
    {
        /// <summary>
        /// Parking place view of the taxi's destination; null after Uninitialize.
        /// </summary>
        protected IParkingPlaceView _destinationView;

        public TaxiMissionPresenter(ITaxiMissionView view) 
            : base(view)
        {
        }

        protected override void Initialize(TaxiMission model, ITaxiMissionView view)
        {
            base.Initialize(model, view);
            _destinationView = GetOrCreateDestinationView(model.Destination);
        }
        protected override void Uninitialize(TaxiMission model, ITaxiMissionView view)
        {
            _destinationView = null;
            base.Uninitialize(model, view);
        }
        protected override void UpdateViewCache(TaxiMission model)
        {
            base.UpdateViewCache(model);
            UpdateDestinationView(model.Destination);
        }
        protected override void SubscribeEvents(TaxiMission mission, ITaxiMissionView view)
        {
            base.SubscribeEvents(mission, view);
            _destinationView.PlayerParked += OnDestinationParked;
        }
        protected override void UnsubscribeEvents(TaxiMission mission, ITaxiMissionView view)
        {
            _destinationView.PlayerParked -= OnDestinationParked;
            base.UnsubscribeEvents(mission, view);
        }
        protected override void SetViewFields(TaxiMission mission)
        {
            base.SetViewFields(mission);
            // Runs after the base fields so the mission view also receives its destination parking
            // place.
            _view.SetDestinationView(_destinationView);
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
        /// Left empty, so can-finish changes reported through the base presenter cause no action
        /// here.
        /// </summary>
        protected override void OnCanFinishChanged(CommandResult commandResult) {}

        protected virtual void OnDestinationParked(object sender, System.EventArgs eventArgs)
        {
            // The command runs with false on every parking at the destination; unlike the pickup
            // presenter, no active-state check is made first.
            _model.CanFinish().Execute(false);
        }
    }
}
