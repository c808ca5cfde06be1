/*
 * Holds the city's game state: a CityState for each vehicle kind, parking places, item objects
 * lying in the world, navigation targets and the job mission container. Initialize subscribes to
 * every state's events and the job container's mission events and raises them again as the city's
 * own events. It also follows the garage's vehicle selection to switch the active state, and
 * Uninitialize undoes all of this. UpdateTime passes the elapsed time on to world objects, parking
 * places and the job mission. Only States is saved by the serializer, since the other settable
 * members carry fsIgnore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy
{
    /// <summary>
    /// The city model: its states (one per vehicle kind, each with its mission packs), parking
    /// places, items lying in the world, navigation targets and the job mission. The active state
    /// is the one matching the selected vehicle.
    /// </summary>
    [fsObject]
    public class City : AbstractEntity, IChangable<EventArgs>, IConfigurable, ITimeDependent
    {
        /// <summary>
        /// Spots where garbage may be generated.
        /// </summary>
        public static List<ItemQuantityWorldObjectInfo> GarbageInfos = new List<ItemQuantityWorldObjectInfo>();

        /// <summary>
        /// Changed only by UpdateActiveState. It is null when no vehicle is selected or no state
        /// matches the vehicle's kind.
        /// </summary>
        private CityState _activeState;
        /// <summary>
        /// Never null, because the setter replaces null with an empty list.
        /// </summary>
        private List<Vector3g> _possibleNavigationTargets = new List<Vector3g>();

        public City()
        {
            // A new city starts with a single state, for VehicleKind.Universal.
            States = new Dictionary<VehicleKind, CityState> {{VehicleKind.Universal, new CityState(VehicleKind.Universal)}};
            ParkingPlaces = new List<ParkingPlace>();
            ItemQuantityObjects = new List<ItemQuantityWorldObject>();
            JobMissionContainer = new JobMissionContainer();
        }

        /// <summary>
        /// Unlike the members below, States carries no fsIgnore and is saved with the city.
        /// </summary>
        public Dictionary<VehicleKind, CityState> States { get; set; }

        [fsIgnore]
        public List<ParkingPlace> ParkingPlaces { get; set; }

        [fsIgnore]
        public List<ItemQuantityWorldObject> ItemQuantityObjects { get; private set; }

        [fsIgnore]
        public GlobalVariables GlobalVariables { get; set; }

        [fsIgnore]
        public float WorldObjectExpireTimeLimit { get; set; }

        [fsIgnore]
        public JobMissionContainer JobMissionContainer { get; private set; }

        [fsIgnore]
        public Vector3g? PlayerNavigationTarget { get; set; }

        [fsIgnore]
        public List<Vector3g> PossibleNavigationTargets
        {
            get { return _possibleNavigationTargets; }
            // Null becomes an empty list, so readers can iterate without checking.
            set { _possibleNavigationTargets = value ?? new List<Vector3g>(); }
        }

        /// <summary>
        /// One target, or none for null.
        /// </summary>
        [fsIgnore]
        public Vector3g? PossibleNavigationTarget
        {
            // Write-only. Assigning a value gives a one-element list, and null gives an empty one.
            set { PossibleNavigationTargets = value.HasValue ? new List<Vector3g> {value.Value} : new List<Vector3g>(); }
        }

        public CityState ActiveState
        {
            get { return _activeState; }
        }

        public event EventHandler<EventArgs> Changed;
        public event Action<IMission, bool> MissionFinished;
        public event Action<IMission> MissionStarted;
        public event Action<IMissionPack> MissionPackAdded;
        public event Action<IMissionPack> MissionPackRemoved;
        public event Action<IMissionPack, IMissionPack> SelectedMissionPackChanged;
        /// <summary>
        /// Arguments are the new and the previous active state.
        /// </summary>
        public event Action<CityState, CityState> ActiveCityStateSwitched;
        public event Action<ItemQuantityWorldObject> ItemQuantityWorldObjectAdded;
        public event Action<ItemQuantityWorldObject> ItemQuantityWorldObjectRemoved;

        public IEnumerable<IMissionPack> GetMissionPacks()
        {
            // Returns a snapshot list of the packs of all states, not only the active one.
            return States.Values.SelectMany(s => s.MissionPacks).ToList();
        }

        /// <summary>
        /// The selected pack of the active state, else of any state.
        /// </summary>
        public IMissionPack GetSelectedMissionPack()
        {
            // The active state's selection wins over the others.
            if (_activeState != null && _activeState.SelectedMissionPack != null)
                return _activeState.SelectedMissionPack;

            // Otherwise the first non-null selection is returned, in whatever order the dictionary
            // enumerates its states.
            return States.Values.Select(s => s.SelectedMissionPack).FirstOrDefault(p => p != null);
        }

        /// <summary>
        /// Selects the pack in the state holding it; null clears the selection.
        /// </summary>
        public void SetSelectedMissionPack(IMissionPack missionPack)
        {
            foreach (var state in States.Values)
            {
                // Example: a pack held by one state becomes that state's selection, and every
                // other state's selection is set to null. A pack held by no state clears all
                // selections.
                state.SelectedMissionPack = state.MissionPacks.Contains(missionPack) ? missionPack : null;
            }
        }

        public IEnumerable<ItemQuantityWorldObject> GetItemsByOwner(IItemQuantityHolder owner)
        {
            return ItemQuantityObjects.Where(o => o.Owner == owner).ToList();
        }

        public void EmitItemQuantityWorldObjectAddedEvent(ItemQuantityWorldObject worldObject)
        {
            if (ItemQuantityWorldObjectAdded != null)
                ItemQuantityWorldObjectAdded(worldObject);
        }

        public void EmitItemQuantityWorldObjectRemovedEvent(ItemQuantityWorldObject worldObject)
        {
            if (ItemQuantityWorldObjectRemoved != null)
                ItemQuantityWorldObjectRemoved(worldObject);
        }

        /// <summary>
        /// An expired item lying in the world is taken out of the city.
        /// </summary>
        public void OnWorldObjectExpireRemainTimeChanged(object sender, EventArgs e)
        {
            // Senders of any other type are ignored. Only an object whose remaining time has
            // reached zero or below is removed.
            var worldObject = sender as ItemQuantityWorldObject;
            if (worldObject != null && worldObject.ExpireRemainTime <= 0f)
                this.RemoveItemQuantityWorldObject(worldObject);
        }

        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        public void UpdateTime(float deltaTime)
        {
            // A copy is iterated, so the list may change while objects update without breaking the
            // loop.
            foreach (var worldObject in ItemQuantityObjects.ToList())
            {
                worldObject.UpdateTime(deltaTime);
            }
            foreach (var place in ParkingPlaces)
            {
                place.UpdateTime(deltaTime);
            }
            // The job container may hold no mission, and then only the objects and places above
            // advance.
            if (JobMissionContainer.Mission != null)
                JobMissionContainer.Mission.UpdateTime(deltaTime);
        }

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
                Changed(this, args);
        }

        public override void Register(IEntityContainer container)
        {
            base.Register(container);
            foreach (var state in States.Values)
            {
                state.Register(container);
            }
        }

        public override void Unregister(IEntityContainer container)
        {
            foreach (var state in States.Values)
            {
                state.Unregister(container);
            }
            base.Unregister(container);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            // Parking places are initialized before the states.
            foreach (var place in ParkingPlaces)
            {
                place.Initialize();
            }
            foreach (var state in States.Values)
            {
                // The handlers are attached before state.Initialize, so events a state raises
                // while initializing are already passed on.
                state.MissionFinished += OnMissionFinished;
                state.MissionStarted += OnMissionStarted;
                state.MissionPackAdded += OnMissionPackAdded;
                state.MissionPackRemoved += OnMissionPackRemoved;
                state.SelectedMissionPackChanged += OnSelectedMissionPackChanged;
                state.Changed += OnStateChanged;
                state.Initialize();
            }
            // Job missions are passed on through the same handlers as state missions.
            JobMissionContainer.MissionFinished += OnMissionFinished;
            JobMissionContainer.MissionStarted += OnMissionStarted;

            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            // The active state is chosen once here from the current selection. After that,
            // OnVehicleInfoSelectionChanged keeps it current.
            UpdateActiveState(garage.SelectedVehicleInfo);
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            // The handler is detached first. UpdateActiveState(null) then deactivates the current
            // state and raises ActiveCityStateSwitched with null as the new state.
            PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            UpdateActiveState(null);

            JobMissionContainer.MissionFinished -= OnMissionFinished;
            JobMissionContainer.MissionStarted -= OnMissionStarted;
            foreach (var state in States.Values)
            {
                // Each state is uninitialized before its handlers are detached, so events it
                // raises while shutting down are still passed on.
                state.Uninitialize();
                state.MissionFinished -= OnMissionFinished;
                state.MissionStarted -= OnMissionStarted;
                state.MissionPackAdded -= OnMissionPackAdded;
                state.MissionPackRemoved -= OnMissionPackRemoved;
                state.SelectedMissionPackChanged -= OnSelectedMissionPackChanged;
                state.Changed -= OnStateChanged;
            }
            foreach (var place in ParkingPlaces)
            {
                place.Uninitialize();
            }
            return true;
        }

        private void UpdateActiveState(VehicleSaleInfo vehicleSaleInfo)
        {
            // A state matches when its VehicleKind shares any flag bit with the vehicle's kind.
            // When several states match, the first in dictionary order wins.
            var state = vehicleSaleInfo == null
                ? null
                : States.Values.FirstOrDefault(s => (s.VehicleKind & vehicleSaleInfo.VehicleKind) != 0);
            // Choosing the same state again does nothing and raises no event.
            if (state == _activeState)
                return;

            var previous = _activeState;
            _activeState = state;
            // The previous state is deactivated before the new one is activated, so the two are
            // never active at once.
            if (previous != null)
                previous.IsActive = false;
            if (state != null)
                state.IsActive = true;

            if (ActiveCityStateSwitched != null)
                ActiveCityStateSwitched(state, previous);
        }

        private void OnVehicleInfoSelectionChanged(VehicleSaleInfo current, VehicleSaleInfo previous)
        {
            UpdateActiveState(current);
        }

        private void OnMissionFinished(IMission mission, bool completed)
        {
            if (MissionFinished != null)
                MissionFinished(mission, completed);
        }

        /// <summary>
        /// The start time from the state is dropped, and only the mission is passed on.
        /// </summary>
        private void OnMissionStarted(IMission mission, float time)
        {
            if (MissionStarted != null)
                MissionStarted(mission);
        }

        private void OnMissionPackAdded(IMissionPack missionPack)
        {
            if (MissionPackAdded != null)
                MissionPackAdded(missionPack);
        }

        private void OnMissionPackRemoved(IMissionPack missionPack)
        {
            if (MissionPackRemoved != null)
                MissionPackRemoved(missionPack);
        }

        private void OnSelectedMissionPackChanged(IMissionPack current, IMissionPack previous)
        {
            if (SelectedMissionPackChanged != null)
                SelectedMissionPackChanged(current, previous);
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            // Passes on the state's event arguments with the city as the sender.
            Change(e);
        }
    }
}
