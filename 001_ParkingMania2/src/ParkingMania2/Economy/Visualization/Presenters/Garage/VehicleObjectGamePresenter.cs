/*
 * Connects the vehicle in play to its VehicleSaleInfo in both directions. Damage and
 * travelled-distance events from the view go straight into the model's handler methods. The
 * model's position changes and item arrangement, attachment and detachment go back to the view
 * through SetViewField. Installed upgrades are kept in a ViewCacheList built over the enabled
 * upgrades of every category, using the game-specific upgrade view. Carried items are shown by
 * views looked up per ItemQuantityWorldObject.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// The vehicle in play. Damage and travelled distance reported by the vehicle go to the model;
    /// the model's cargo and position changes go back to the vehicle.
    /// </summary>
    public class VehicleObjectGamePresenter : AbstractVehicleObjectPresenter<IVehicleObjectGameView>
    {
        public VehicleObjectGamePresenter(IVehicleObjectGameView view) : base(view) { }

        protected override void Initialize(VehicleSaleInfo model, IVehicleObjectGameView view)
        {
            base.Initialize(model, view);
            // The source is a lambda, so the upgrade query runs again whenever the cache reads it.
            // Upgrades enabled later are therefore picked up on the next cache update.
            _vehicleUpgradeViews = new ViewCacheList<VehicleUpgrade, IAbstractVehicleUpgradeObjectView>(
                () => _model.UpgrageCategories.SelectMany(c => c.Upgrades).Where(u => u.IsEnabled),
                SetViewField, _view.SetVehicleUpgradeViews, null, GetOrCreateVehicleUpgradeView);
        }

        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleObjectGameView view)
        {
            base.SubscribeEvents(model, view);

            // The model's own methods are the handlers here, so unsubscribing must use the same
            // model instance to remove them.
            view.DamageReceived += model.DamageRecieved;
            view.DistanceTravelled += model.DistanceTravelled;
            model.BeforePositionChanged += OnBeforePositionChanged;
            model.ItemsArranged += OnItemsArranged;
            model.ItemAttached += OnItemAttached;
            model.ItemDettached += OnItemDettached;
        }

        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleObjectGameView view)
        {
            view.DamageReceived -= model.DamageRecieved;
            view.DistanceTravelled -= model.DistanceTravelled;
            model.BeforePositionChanged -= OnBeforePositionChanged;
            model.ItemsArranged -= OnItemsArranged;
            model.ItemAttached -= OnItemAttached;
            model.ItemDettached -= OnItemDettached;

            base.UnsubscribeEvents(model, view);
        }

        protected override IAbstractVehicleUpgradeObjectView GetOrCreateVehicleUpgradeView(VehicleUpgrade vehicleUpgrade)
        {
            // Asks for the game variant of the upgrade view; the garage and preview presenters ask
            // for their own variants.
            return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeObjectGameView>(vehicleUpgrade);
        }

        protected virtual IItemQuantityWorldObjectView GetOrCreateItemView(ItemQuantityWorldObject item)
        {
            return ViewFactory.GetOrCreateView<IEntity, IItemQuantityWorldObjectView>(item);
        }

        protected virtual void OnBeforePositionChanged(IWorldObject worldObject, Vector3g position, float angle)
        {
            // Fires on BeforePositionChanged, so the view receives the new position and angle
            // before the model reports the change as done.
            SetViewField(() => _view.SetPosition(position, angle));
        }

        protected virtual void OnItemsArranged(IEnumerable<ItemQuantityWorldObject> items)
        {
            // ToList turns the lazy Select into a list, so each item's view lookup runs once here
            // rather than inside the view.
            SetViewField(() => _view.ArrangeWorldItemViews(items.Select(GetOrCreateItemView).ToList()));
        }

        protected virtual void OnItemAttached(ItemQuantityWorldObject item)
        {
            SetViewField(() => _view.AddWorldItemView(GetOrCreateItemView(item)));
        }

        protected virtual void OnItemDettached(ItemQuantityWorldObject item)
        {
            // Looks up the item's view the same way attaching does, so the view removed is the one
            // registered for that item.
            SetViewField(() => _view.RemoveWorldItemView(GetOrCreateItemView(item)));
        }
    }
}
