/*
 * Keeps the view of an item lying in the game world in step with its model and with game-wide
 * state. A model change redraws the whole view, while garage selection and vehicle-move events and
 * game status or mode changes recompute only the attach button and the kinematic flag. In the
 * other direction, attach, detach and move events raised by the view are written back through the
 * player's city or the model's SetPosition. Both subscribing and unsubscribing look up the garage
 * through PlayerManager.Instance, so the same player must be current at both times, or the
 * handlers stay attached to the old garage.
 */
using System;
using System.Linq;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    public class ItemQuantityWorldObjectPresenter : AbstractPresenter<ItemQuantityWorldObject, IItemQuantityWorldObjectView>, IItemQuantityWorldObjectPresenter
    {
        private const float DistanceToActivatePhisics = 25f;

        public ItemQuantityWorldObjectPresenter(IItemQuantityWorldObjectView view) : base(view)
        {
        }
        protected override void Initialize(ItemQuantityWorldObject model, IItemQuantityWorldObjectView view)
        {
            base.Initialize(model, view);

            // Only a loose object is placed from the model here; an attached object's position is
            // not pushed to the view.
            if (!model.IsAttached)
            {
                view.SetPosition(model.Position, model.Angle);
            }
        }

        protected override void SubscribeEvents(ItemQuantityWorldObject itemQuantityWorldObject,
            IItemQuantityWorldObjectView view)
        {
            base.SubscribeEvents(itemQuantityWorldObject, view);
            // These garage and GameInfo handlers drive only the attach button and the kinematic
            // flag, not the item's type or quantity.
            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleInfoSelectionChanged += GarageOnVehicleInfoSelectionChanged;
            garage.SelectedVehicleChanged += GarageOnSelectedVehicleChanged;
            garage.VehicleBeforePositionChanged += OnVehicleBeforePositionChanged;
            GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
            GameInfo.GameModeChanged += GameInfoOnGameModeChanged;
            itemQuantityWorldObject.Changed += OnItemQuantityWorldObjectChanged;
            view.Attached += OnItemAttached;
            view.Detached += OnItemDetached;
            view.PositionChanged += OnPositionChanged;
        }

        /// <summary>
        /// Removes exactly the handlers added in SubscribeEvents and calls the base last, the
        /// reverse of the subscription order.
        /// </summary>
        protected override void UnsubscribeEvents(ItemQuantityWorldObject itemQuantityWorldObject,
            IItemQuantityWorldObjectView view)
        {
            var garage = PlayerManager.Instance.Player.Garage;
            garage.VehicleBeforePositionChanged -= OnVehicleBeforePositionChanged;
            garage.VehicleInfoSelectionChanged -= GarageOnVehicleInfoSelectionChanged;
            garage.SelectedVehicleChanged -= GarageOnSelectedVehicleChanged;
            GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
            GameInfo.GameModeChanged -= GameInfoOnGameModeChanged;
            itemQuantityWorldObject.Changed -= OnItemQuantityWorldObjectChanged;
            view.Attached -= OnItemAttached;
            view.Detached -= OnItemDetached;
            view.PositionChanged -= OnPositionChanged;
            base.UnsubscribeEvents(itemQuantityWorldObject, view);
        }
        /// <summary>
        /// Left empty because nothing is cached: SetViewFields reads everything straight from the
        /// model and the garage.
        /// </summary>
        protected override void UpdateViewCache(ItemQuantityWorldObject model)
        {
        }
        protected override void SetViewFields(ItemQuantityWorldObject itemQuantityWorldObject)
        {
            var garage = PlayerManager.Instance.Player.Garage;
            _view.SetItemType(itemQuantityWorldObject.ItemQuantity.ItemType);
            _view.SetQuantity(itemQuantityWorldObject.ItemQuantity.Quantity);
            _view.SetIsAttached(itemQuantityWorldObject.IsAttached);
            // Both the button and the physics flag are computed for the garage's currently
            // selected vehicle.
            _view.SetAttachButtonActive(CanShowAttachButton(garage.SelectedVehicleInfo));
            _view.SetIsKinematic(IsPhysicsDisabled(garage.SelectedVehicleInfo));
            if (!_model.IsAttached)
            {
                _view.SetPosition(_model.Position, _model.Angle);
            }
        }

        /// <summary>
        /// True only when the model accepts this vehicle, a game is being played and the vehicle
        /// has an active mission. Garbage items also need one of those missions to be a
        /// GarbageMission. Example: a Garbage item and a vehicle whose only active mission is of
        /// another type gives false, hiding the button.
        /// </summary>
        protected virtual bool CanShowAttachButton(VehicleSaleInfo vehicleSaleInfo)
        {
            return _model.CanBeAttached(vehicleSaleInfo) && GameInfo.IsPlaying && vehicleSaleInfo.IsAnyActiveMission && (_model.ItemQuantity.ItemType != ItemType.Garbage || vehicleSaleInfo.ActiveMissions.Any((IMission mission) => mission is GarbageMission));
        }

        /// <summary>
        /// Returns false here, so the view is never made kinematic unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual bool IsPhysicsDisabled(VehicleSaleInfo vehicleSaleInfo)
        {
            return false;
        }

        /// <summary>
        /// When the presenter becomes active, a loose object is placed at the model's stored
        /// position and angle before the base handles activation.
        /// </summary>
        protected override void OnIsActiveChanged(bool isActive)
        {
            if (isActive && !_model.IsAttached)
            {
                _view.SetPosition(_model.Position, _model.Angle);
            }
            base.OnIsActiveChanged(isActive);
        }

        /// <summary>
        /// Uses the vehicle passed in for the button but reads the garage's selection again for the
        /// kinematic flag.
        /// </summary>
        protected virtual void GarageOnSelectedVehicleChanged(VehicleSaleInfo vehicleSaleInfo, EventArgs eventArgs)
        {
            SetViewField(() => { _view.SetAttachButtonActive(CanShowAttachButton(vehicleSaleInfo)); });
            SetViewField(() => { _view.SetIsKinematic(IsPhysicsDisabled(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo)); });
        }

        /// <summary>
        /// Unlike the other handlers, this one writes to the view directly rather than going
        /// through SetViewField.
        /// </summary>
        protected virtual void GameInfoOnGameModeChanged(GameMode gameMode, GameMode mode)
        {
            _view.SetAttachButtonActive(CanShowAttachButton(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo));
        }

        protected virtual void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus status)
        {
            SetViewField(() =>
            {
                _view.SetAttachButtonActive(CanShowAttachButton(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo));
            });
        }

        protected virtual void GarageOnVehicleInfoSelectionChanged(VehicleSaleInfo vehicleSaleInfo, VehicleSaleInfo saleInfo)
        {
            SetViewField(() => { _view.SetAttachButtonActive(CanShowAttachButton(vehicleSaleInfo)); });
            SetViewField(() => { _view.SetIsKinematic(IsPhysicsDisabled(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo)); });
        }

        /// <summary>
        /// Before the selected vehicle moves, the kinematic flag is checked again; the position and
        /// angle arguments are not used.
        /// </summary>
        private void OnVehicleBeforePositionChanged(VehicleSaleInfo vehicleSaleInfo, Vector3g position, float angle)
        {
            SetViewField(() =>
            {
                var garage = PlayerManager.Instance.Player.Garage;
                _view.SetIsKinematic(IsPhysicsDisabled(garage.SelectedVehicleInfo));
            });
        }

        /// <summary>
        /// Any model change redraws every field through the parameterless SetViewFields.
        /// </summary>
        protected virtual void OnItemQuantityWorldObjectChanged(object sender, EventArgs e)
        {
            SetViewFields();
        }
        /// <summary>
        /// Hands the detach of this presenter's model to the player's city.
        /// </summary>
        protected virtual void OnItemDetached()
        {
            var city = PlayerManager.Instance.Player.City;
            city.DetachItemQuantityWorldObject(_model, true);
        }

        /// <summary>
        /// Attaches the model to whatever vehicle the garage has selected at the moment the view
        /// reports the attach.
        /// </summary>
        protected virtual void OnItemAttached()
        {
            var player = PlayerManager.Instance.Player;
            var city = player.City;
            city.AttachItemQuantityWorldObject(_model, player.Garage.SelectedVehicleInfo, true);
        }

        /// <summary>
        /// Copies a position reported by the view back into the model.
        /// </summary>
        protected virtual void OnPositionChanged(Vector3g position, float angle)
        {
            _model.SetPosition(position, angle);
        }
    }
}
