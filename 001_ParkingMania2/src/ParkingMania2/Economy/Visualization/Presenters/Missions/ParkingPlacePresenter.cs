/*
 * Presents a parking place in the world: it keeps a cached list of views for the items the city
 * says this place owns, and pushes the place's position, cargo platform, delay, visibility,
 * passenger count, selected vehicle and mission marker into its view. Initialize builds the item
 * view list before anything reads it, and Uninitialize destroys those views and drops the list.
 * Three event sources refresh the view: the place itself, the garage's vehicle selection and the
 * FSM's selected-mission state. Whether the view is active depends on that selected-mission state,
 * so every handler that can change it ends by recomputing GetActive.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Missions
{
    public class ParkingPlacePresenter: AbstractPresenter<ParkingPlace, IParkingPlaceView>, IParkingPlacePresenter
    {
        /// <summary>
        /// Item views currently shown on this place; null outside the span between Initialize and
        /// Uninitialize.
        /// </summary>
        protected List<IItemQuantityWorldObjectView> _itemQuantityWorldObjectViews;

        public ParkingPlacePresenter(IParkingPlaceView view) 
            : base(view) { }

        protected override void Initialize(ParkingPlace model, IParkingPlaceView view)
        {
            base.Initialize(model, view);
            // Items are looked up by owner in the player's city, so only items whose owner is this
            // place get a view here.
            _itemQuantityWorldObjectViews = GetOrCreateItemQuantityWorldObjectViews(PlayerManager.Instance.Player.City.GetItemsByOwner(_model));
        }
        protected override void Uninitialize(ParkingPlace model, IParkingPlaceView view)
        {
            // Each cached view is destroyed before the list is dropped, so item views do not
            // outlive this presenter's binding.
            foreach (var itemQuantityWorldObjectView in _itemQuantityWorldObjectViews)
            {
                itemQuantityWorldObjectView.DestroyView(false);
            }

            _itemQuantityWorldObjectViews = null;

            base.Uninitialize(model, view);
        }
        protected override void UpdateViewCache(ParkingPlace model)
        {
            // Only replaces the list reference; the view receives it when SetViewFields calls
            // SetWorldObjectViews.
            UpdateItemQuantityWorldObjectViews(PlayerManager.Instance.Player.City.GetItemsByOwner(model));
        }
        protected override void SetViewFields(ParkingPlace model)
        {
            // Sums passengers over open taxi missions that start at this place; e.g. open taxis
            // with 2 and 3 passengers plus a closed one with 4 give 5, and missions of other types
            // or taxis starting elsewhere add nothing.
            var commonCount = 0;
            foreach (var mission in model.Missions)
            {
                var taxiMission = mission as TaxiMission;
                if (taxiMission != null && taxiMission.MissionState == Economy.Missions.MissionState.Open && taxiMission.StartPlace == model)
                {
                    // Quantity is narrowed to int before it is added.
                    commonCount += (int)taxiMission.Passangers.Quantity;
                }
            }
            _view.SetPeopleCount(commonCount);
            _view.SetVehicle(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo);
            _view.SetPosition(_model.Position, _model.Angle);
            _view.SetCargoPlatformInfo(_model.CargoShift, _model.CargoLength, _model.CargoWidth);
            _view.SetParkingDelay(_model.ParkingDelay);
            _view.SetVisibility(_model.Visiblity);
            _view.SetWorldObjectViews(_itemQuantityWorldObjectViews);
            UpdateMissionInfo(model);
            // Computed last from the place's visibility and the selected-mission state; see
            // GetActive.
            _view.SetActive(GetActive());
        }
        protected override void SubscribeEvents(ParkingPlace parkingPlace, IParkingPlaceView view)
        {
            base.SubscribeEvents(parkingPlace, view);
            // Each model event subscribed here has a matching removal in UnsubscribeEvents.
            _model.VisibilityChanged += OnVisibilityChanged;
            _model.Changed += OnChanged;
            _model.ItemsArranged += OnItemsArranged;
            _model.ItemAttached += OnItemAttached;
            _model.ItemDettached += OnItemDettached;

            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;

            // Selected-mission state changes affect only the active flag, so these handlers just
            // recompute GetActive.
            FsmHelper.FsmInfo.SelectedMissionState.OnActivate += OnSelectedMissionStateActivate;
            FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate += OnSelectedMissionStateDeactivate;
            FsmHelper.FsmInfo.SelectedMissionState.MissionChanged += OnSelectedMissionStateMissionChanged;
        }
        protected override void UnsubscribeEvents(ParkingPlace parkingPlace, IParkingPlaceView view)
        {
            // Removal runs in reverse order of SubscribeEvents with the base class last; the
            // garage is fetched again from PlayerManager, so it has to be the same garage that was
            // subscribed.
            FsmHelper.FsmInfo.SelectedMissionState.OnActivate -= OnSelectedMissionStateActivate;
            FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate -= OnSelectedMissionStateDeactivate;
            FsmHelper.FsmInfo.SelectedMissionState.MissionChanged -= OnSelectedMissionStateMissionChanged;

            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;

            _model.VisibilityChanged -= OnVisibilityChanged;
            _model.Changed -= OnChanged;
            _model.ItemsArranged -= OnItemsArranged;
            _model.ItemAttached -= OnItemAttached;
            _model.ItemDettached -= OnItemDettached;
            base.UnsubscribeEvents(parkingPlace, view);
        }
        /// <summary>
        /// With no selected-mission state active, the place is active whenever it is visible; while
        /// that state is active, a visible place is active only if the selected mission is a
        /// freeride mission starting here, so a visible place during a selected taxi mission that
        /// starts elsewhere is inactive.
        /// </summary>
        private bool GetActive()
        {
            return !FsmHelper.FsmInfo.SelectedMissionState.IsActive ? _model.Visible : (_model.Visible && FsmHelper.FsmInfo.SelectedMissionState.Mission is IFreerideMission && ((IFreerideMission)FsmHelper.FsmInfo.SelectedMissionState.Mission).StartPlace == _model);
        }
        /// <summary>
        /// Marks the place with the type of its first freeride mission and whether it is that
        /// mission's destination; an invisible place, or one with no freeride mission, leaves the
        /// view's mission info unchanged.
        /// </summary>
        private void UpdateMissionInfo(ParkingPlace model)
        {
            if (model.Visible)
            {
                // FirstOrDefault yields null when there is no freeride mission, the cast keeps
                // null, and the check below skips that case.
                var mission = (IFreerideMission)model.Missions.FirstOrDefault(m => m is IFreerideMission);
                // Only taxi and delivery missions are checked for a destination; for any other
                // freeride type the flag stays false.
                bool destinationComming = mission is TaxiMission && ((TaxiMission)mission).Destination == model;
                destinationComming |= mission is DeliveryMission && ((DeliveryMission)mission).Destination == model;
                if (mission != null)
                {
                    _view.SetMissionInfo(mission.FreerideMissionType, destinationComming);
                }
            }
        }
        /// <summary>
        /// Maps each item to a view through the factory, so the list keeps the order of the item
        /// sequence passed in.
        /// </summary>
        protected virtual List<IItemQuantityWorldObjectView> GetOrCreateItemQuantityWorldObjectViews(IEnumerable<ItemQuantityWorldObject> items)
        {
            return items.Select(item => GetOrCreateItemQuantityWorldObjectView(item)).ToList();
        }
        protected virtual IItemQuantityWorldObjectView GetOrCreateItemQuantityWorldObjectView(ItemQuantityWorldObject item)
        {
            return ViewFactory.GetOrCreateView<IEntity, IItemQuantityWorldObjectView>(item);
        }
        protected virtual void UpdateItemQuantityWorldObjectViews(IEnumerable<ItemQuantityWorldObject> items)
        {
            List<IItemQuantityWorldObjectView> itemQuantityWorldObjectViews = GetOrCreateItemQuantityWorldObjectViews(items);
            _itemQuantityWorldObjectViews = itemQuantityWorldObjectViews;
        }
        /// <summary>
        /// Any model change triggers a full refresh through the base class's parameterless
        /// SetViewFields.
        /// </summary>
        protected virtual void OnChanged(object sender, System.EventArgs eventArgs)
        {
            SetViewFields();
        }
        protected virtual void OnSelectedMissionStateMissionChanged(IMission mission, IMission mission1)
        {
            _view.SetActive(GetActive());
        }
        protected virtual void OnSelectedMissionStateActivate()
        {
            _view.SetActive(GetActive());
        }
        protected virtual void OnSelectedMissionStateDeactivate()
        {
            _view.SetActive(GetActive());
        }
        protected virtual void OnVisibilityChanged(object sender, SingleEventArgs<ParkingPlaceVisibility> singleEventArgs)
        {
            // Visibility is an input of GetActive, so the active flag is recomputed right after
            // it.
            _view.SetVisibility(_model.Visiblity);
            _view.SetActive(GetActive());
        }
        protected virtual void OnVehicleInfoSelectionChanged(VehicleSaleInfo vehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo)
        {
            _view.SetVehicle(vehicleSaleInfo);
            // The mission marker is refreshed as well, through the base SetViewField helper.
            SetViewField(() => UpdateMissionInfo(_model));
        }
        protected virtual void OnItemsArranged(IEnumerable<ItemQuantityWorldObject> items)
        {
            // A rearrangement replaces the whole cached list and then hands it to the view.
            UpdateItemQuantityWorldObjectViews(items);
            _view.SetWorldObjectViews(_itemQuantityWorldObjectViews);
        }
        protected virtual void OnItemAttached(ItemQuantityWorldObject item)
        {
            IItemQuantityWorldObjectView itemQuantityWorldObjectView = GetOrCreateItemQuantityWorldObjectView(item);
            // The list never gains a second copy of the same item view, but AddWorldObjectView is
            // called in either case.
            if (!_itemQuantityWorldObjectViews.Contains(itemQuantityWorldObjectView))
            {
                _itemQuantityWorldObjectViews.Add(itemQuantityWorldObjectView);
            }

            _view.AddWorldObjectView(itemQuantityWorldObjectView);
        }
        protected virtual void OnItemDettached(ItemQuantityWorldObject item)
        {
            // Uses the same factory lookup as attach, so removal depends on the factory returning
            // the view it handed out for this item.
            IItemQuantityWorldObjectView itemQuantityWorldObjectView = GetOrCreateItemQuantityWorldObjectView(item);
            _view.RemoveWorldObjectView(itemQuantityWorldObjectView);
            _itemQuantityWorldObjectViews.Remove(itemQuantityWorldObjectView);
        }
    }
}
