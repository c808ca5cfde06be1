/*
 * Shows an item lying in the world as a map marker, for any concrete marker view. The base sets
 * the marker type and clamping, and this class adds position, angle, the expiry countdown and its
 * limit, and an active flag from IsVisibleOnMap. Model events update the matching fields. Garage
 * selection, game status and mode changes, and attachability changes recompute only visibility.
 * Subclasses may add fields or override clamping.
 */
using System;
using System.Linq;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    public abstract class AbstractItemQuanityMapMarkerPresenter<U> : AbstractMapMarkerPresenter<ItemQuantityWorldObject, U>, IItemQuantityMapMarkerPresenter
        where U : IAbstractItemQuantityMapMarkerView
    {
        protected AbstractItemQuanityMapMarkerPresenter(U view) : base(view)
        {
        }

        protected override void SetViewFields(ItemQuantityWorldObject model)
        {
            base.SetViewFields(model);
            _view.SetPosition(model.Position);
            _view.SetAngle(model.Angle);
            _view.SetExpireTime(model.ExpireRemainTime);
            _view.SetExpireTimeLimit(model.DetachTimeLimit);
            // Visibility is evaluated for the garage's currently selected vehicle.
            _view.SetActive(IsVisibleOnMap(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo));
        }

        protected override void SubscribeEvents(ItemQuantityWorldObject model, U view)
        {
            base.SubscribeEvents(model, view);
            model.ExpireRemainTimeChanged += OnExpireRemainTimeChanged;
            model.BeforePositionChanged += OnBeforePositionChanged;
            model.Changed += OnChanged;
            model.CanBeAttachedChanged += OnCanBeAttachedChanged;
            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            garage.SelectedVehicleChanged += OnSelectedVehicleChanged;
            GameInfo.GameStatusChanged += OnGameStatusChanged;
            GameInfo.GameModeChanged += GameInfoOnGameModeChanged;
        }

        /// <summary>
        /// Mirrors SubscribeEvents and calls the base last. The garage is looked up again here, so
        /// it must be the same garage that was subscribed to.
        /// </summary>
        protected override void UnsubscribeEvents(ItemQuantityWorldObject model, U view)
        {
            model.ExpireRemainTimeChanged -= OnExpireRemainTimeChanged;
            model.BeforePositionChanged -= OnBeforePositionChanged;
            model.Changed -= OnChanged;
            model.CanBeAttachedChanged -= OnCanBeAttachedChanged;
            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            garage.SelectedVehicleChanged -= OnSelectedVehicleChanged;
            GameInfo.GameStatusChanged -= OnGameStatusChanged;
            GameInfo.GameModeChanged -= GameInfoOnGameModeChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected override string GetMarkerType()
        {
            // Non-garbage items show as "PickupStartPlace" markers, and Garbage items as
            // "ItemQuantityWorldObject".
            return _model.ItemQuantity.ItemType != ItemType.Garbage ? "PickupStartPlace" : "ItemQuantityWorldObject";
        }

        /// <summary>
        /// Any marker may be clamped by default; the minimap subclass narrows this.
        /// </summary>
        protected override bool GetCanBeClamped()
        {
            return true;
        }

        /// <summary>
        /// A general model change refreshes every field, visibility included.
        /// </summary>
        protected virtual void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields(_model);
        }

        protected virtual void OnExpireRemainTimeChanged(object sender, EventArgs eventArgs)
        {
            SetViewField(() => _view.SetExpireTime(_model.ExpireRemainTime));
        }

        /// <summary>
        /// Takes the position and angle from the event arguments rather than from the model.
        /// </summary>
        protected virtual void OnBeforePositionChanged(IWorldObject worldObject, Vector3g newPosition, float newAngle)
        {
            SetViewField(() => _view.SetPosition(newPosition));
            SetViewField(() => _view.SetAngle(newAngle));
        }

        /// <summary>
        /// Handlers that receive a vehicle test that vehicle; the others read the garage's current
        /// selection.
        /// </summary>
        protected virtual void OnSelectedVehicleChanged(VehicleSaleInfo vehicleSaleInfo, EventArgs eventArgs)
        {
            _view.SetActive(IsVisibleOnMap(vehicleSaleInfo));
        }

        protected virtual void OnGameStatusChanged(GameStatus gameStatus, GameStatus status)
        {
            _view.SetActive(IsVisibleOnMap(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo));
        }

        protected virtual void GameInfoOnGameModeChanged(GameMode gameMode, GameMode mode)
        {
            _view.SetActive(IsVisibleOnMap(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo));
        }

        protected virtual void OnVehicleInfoSelectionChanged(VehicleSaleInfo vehicleSaleInfo,
            VehicleSaleInfo saleInfo)
        {
            _view.SetActive(IsVisibleOnMap(vehicleSaleInfo));
        }

        /// <summary>
        /// Attachability is part of IsVisibleOnMap, so a change to it only re-evaluates visibility.
        /// </summary>
        private void OnCanBeAttachedChanged(bool value)
        {
            _view.SetActive(IsVisibleOnMap(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo));
        }

        /// <summary>
        /// Visible when three things hold: the model accepts the vehicle; the vehicle has an active
        /// mission or the game is paused (the middle clause reduces to this); and, for Garbage
        /// items, an active GarbageMission exists. Example: with the game not paused, a vehicle
        /// with no missions gives false. With the game paused, the same vehicle gives true for a
        /// non-garbage item but still false for Garbage, because Any finds no GarbageMission.
        /// </summary>
        public bool IsVisibleOnMap(VehicleSaleInfo vehicleSaleInfo)
        {
            return _model.CanBeAttached(vehicleSaleInfo) && (GameInfo.IsGamePaused && !vehicleSaleInfo.IsAnyActiveMission ||
                                                             vehicleSaleInfo.IsAnyActiveMission) && (_model.ItemQuantity.ItemType != ItemType.Garbage ||
                                                                                                    vehicleSaleInfo.ActiveMissions.Any((IMission mission) => mission is GarbageMission));
        }
    }
}
