/*
 * Runs a freeride pickup mission: item world objects are loaded into the player's vehicle or left
 * at the start place, and then carried to a destination parking place. Start registers the items
 * with the city and subscribes to their change and expiry events. PutItemToVehicle and
 * PutItemsToDestination move items between owners by detaching and then attaching them through the
 * city, and each delivery pays a per-item share of the base experience and money awards.
 * TargetPosition and OnItemChanged point navigation at the destination while the vehicle has goods
 * capacity, and otherwise at loose items and the start place. Finish and Uninitialize detach and
 * remove the items, and the nested finish command allows completion only when every item left in
 * Items is attached to the destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;


namespace ParkingMania2.Economy.Missions
{
    [fsObject]
    public class PickupMission : AbstractFreerideMission
    {
        /// <summary>
        /// Marked fsIgnore, so FullSerializer leaves it out; it is read and written only through
        /// DeliveredItemCount.
        /// </summary>
        [fsIgnore]
        private long _deliveredItemCount;
        public event Action<PickupMission, long> DeliveredItemCountChanged;

        /// <summary>
        /// True only while PutItemsToDestination runs, so IsVisibleDestination stays true after the
        /// items have left the vehicle and before the places are refreshed.
        /// </summary>
        private bool _forceVisible;

        public PickupMission()
        {
        }

        public PickupMission(Difficulty difficulty, ParkingPlace start, ParkingPlace destination, List<ItemQuantityWorldObject> items, IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, start, award, timeLimit, damageLimit, expireTimeLimit)
        {
            Destination = destination;

            Items = items;
            // Fixed at construction. Expired items are later removed from Items, so Items.Count
            // can fall below this; award shares are divided by this figure, and Finish compares
            // the two counts.
            TotalItemsCount = Items.Count;
        }

        public List<ItemQuantityWorldObject> Items { get; set; }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.Pickup; }
        }

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Pickup; }
        }

        public long DeliveredItemCount
        {
            get { return _deliveredItemCount; }
            set
            {
                // Assigning the current value raises no event; each real change raises
                // DeliveredItemCountChanged with the new total.
                if (_deliveredItemCount != value)
                {
                    _deliveredItemCount = value;
                    if (DeliveredItemCountChanged != null)
                        DeliveredItemCountChanged(this, _deliveredItemCount);
                }
            }
        }

        [fsIgnore]
        public int TotalItemsCount { get; set; }

        public override Vector3g? TargetPosition
        {
            get
            {
                // Before the mission is active, the destination is shown, or null if there is
                // none.
                if (!IsActive)
                    return (Destination != null) ? Destination.Position : (Vector3g?)null;


                // While the vehicle reports a positive GoodsCapacity, navigation always points at
                // the destination, whatever the item states.
                if (Vehicle != null && Vehicle.GoodsCapacity > 0)
                {
                    return (Destination != null) ? Destination.Position : (Vector3g?)null;
                }

                // Otherwise the first unattached item in list order wins.
                foreach (ItemQuantityWorldObject worldObject in Items)
                {
                    if (!worldObject.IsAttached)
                        return worldObject.Position;
                }

                // If every item is attached but some still wait at the start place, the start
                // place is the target; with none there, the result is null.
                if (Items.Any(o => o.Owner == StartPlace))
                    return StartPlace != null ? StartPlace.Position : (Vector3g?)null;

                return (Vector3g?)null;
            }
        }

        public bool PutItemToVehicle(VehicleSaleInfo vehicle, ItemQuantityWorldObject item)
        {
            City city = PlayerManager.Instance.Player.City;
            // A null vehicle, or one that CanAdd rejects, returns false and leaves the item where
            // it was; Start relies on this to park the item at StartPlace.
            if (vehicle != null && vehicle.CanAdd(item.ItemQuantity))
            {
                // Detaching first keeps the item attached to a single owner.
                city.DetachItemQuantityWorldObject(item);
                city.AttachItemQuantityWorldObject(item, vehicle);
                return true;
            }

            return false;
        }

        public bool PutItemsToDestination(IEnumerable<ItemQuantityWorldObject> items)
        {
            _forceVisible = true;

            Player player = PlayerManager.Instance.Player;

            // The count is taken before the loop and drives both the delivered total and the award
            // shares.
            int itemsCount = items.Count();
            foreach (ItemQuantityWorldObject itemQuantityWorldObject in items)
            {
                itemQuantityWorldObject.CanBeAttachedSelf = false;
                player.City.DetachItemQuantityWorldObject(itemQuantityWorldObject);

                player.City.AttachItemQuantityWorldObject(itemQuantityWorldObject, Destination);
            }

            // Raises DeliveredItemCountChanged once for the whole batch, not once per item.
            DeliveredItemCount += itemsCount;

            long experienceAwardQuantity = MissionAward.GetBaseExperienceAwardQuantity();
            if (experienceAwardQuantity > 0)
            {
                // The share uses long integer division. For example, delivering 3 of 6 items with
                // a base experience of 100 gives 3*100/6 = 50, and 1 of 3 with 100 gives 33,
                // truncated.
                ItemsAward award =
                    new ItemsAward(AwardType.Battle, player.Inventory, new List<ItemQuantity> {new ItemQuantity(ItemType.Experience, itemsCount * experienceAwardQuantity / TotalItemsCount)});
                // The plain award is wrapped in LuxuryItemsAward and that in RoundedItemsAward, so
                // the rounding wrapper is outermost.
                award = new LuxuryItemsAward(award);
                award = new RoundedItemsAward(award);
                player.AddAward(award);
            }

            long moneyAwardQuantity = MissionAward.GetBaseMoneyAwardQuantity();
            if (moneyAwardQuantity > 0)
            {
                ItemsAward award =
                    new ItemsAward(AwardType.Battle, player.Inventory, new List<ItemQuantity>() {new ItemQuantity(ItemType.Money, itemsCount * moneyAwardQuantity / TotalItemsCount)});
                award = new LuxuryItemsAward(award);
                award = new RoundedItemsAward(award);
                player.AddAward(award);
            }

            _forceVisible = false;

            // Notifies both places so that their visibility checks run again now that
            // _forceVisible is false.
            StartPlace.Change();
            Destination.Change();

            return true;
        }

        protected override void Start(VehicleSaleInfo selectedVehicleSaleInfo, float currentTime)
        {
            City city = PlayerManager.Instance.Player.City;
            foreach (ItemQuantityWorldObject itemQuantityWorldObject in Items)
            {
                // Items are added to the city and subscribed before base.Start; loading into the
                // vehicle happens only after base.Start has run with the selected vehicle.
                city.AddItemQuantityWorldObject(itemQuantityWorldObject);
                itemQuantityWorldObject.ExpireRemainTimeChanged += OnItemExpireRemainTimeChanged;
                itemQuantityWorldObject.Changed += OnItemChanged;
                itemQuantityWorldObject.CanBeAttachedSelf = true;
            }

            base.Start(selectedVehicleSaleInfo, currentTime);

            foreach (ItemQuantityWorldObject itemQuantityWorldObject in Items)
            {
                // Each item is tried in list order. An item that does not fit is attached to
                // StartPlace, while a later item may still fit.
                if (!PutItemToVehicle(selectedVehicleSaleInfo, itemQuantityWorldObject))
                {
                    city.AttachItemQuantityWorldObject(itemQuantityWorldObject, StartPlace);
                }
            }
        }

        public override void Finish(bool completed)
        {
            ClearAward();
            if (ExtraAward != null)
            {
                // ExtraAward survives only if the mission completed, every remaining item is at
                // Destination and no item expired (Items.Count still equals TotalItemsCount).
                if (!completed || Items.Any(o => o.Owner != Destination) || TotalItemsCount != Items.Count)
                {
                    ExtraAward.Clear();
                }
            }

            Player player = EntityContainer.Instance.GetModelById<Player>("Player");
            foreach (ItemQuantityWorldObject item in Items)
            {
                // Handlers are removed before the items are detached and removed, so these final
                // moves do not trigger OnItemChanged.
                item.Changed -= OnItemChanged;
                item.ExpireRemainTimeChanged -= OnItemExpireRemainTimeChanged;

                (player != null ? player.City : null).DetachItemQuantityWorldObject(item, completed || item.Owner != Vehicle);

                (player != null ? player.City : null).RemoveItemQuantityWorldObject(item);
            }
            // Items is emptied before base.Finish, so later reads of TargetPosition or visibility
            // see no items.
            Items.Clear();

            base.Finish(completed);
        }

        public bool IsVisibleStartPlace()
        {
            // The start place is visible only while some item waiting there would still fit in the
            // vehicle.
            return IsActive && Vehicle != null && Items.Any(it => it.Owner == StartPlace && Vehicle.CanAdd(it.ItemQuantity));
        }

        public bool IsVisibleDestination()
        {
            // The destination is visible while the vehicle carries any item, or during a delivery
            // through _forceVisible.
            return IsActive && (Items.Any(it => it.Owner == Vehicle) || _forceVisible);
        }

        public override void Register(IEntityContainer container)
        {
            base.Register(container);
        }

        public override void Unregister(IEntityContainer container)
        {
            base.Unregister(container);
        }

        public override bool Initialize()
        {
            // The mission registers with Destination only when base initialization succeeds;
            // Uninitialize undoes this in the same order.
            if (!base.Initialize())
                return false;

            if (Destination != null)
                Destination.AddMission(this);

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            City city = PlayerManager.Instance.Player.City;
            // Any items still listed are detached and removed from the city before the mission
            // leaves Destination.
            foreach (ItemQuantityWorldObject item in Items)
            {
                city.DetachItemQuantityWorldObject(item);
                city.RemoveItemQuantityWorldObject(item);
            }

            if (Destination != null)
                Destination.RemoveMission(this);

            return true;
        }

        private void OnItemExpireRemainTimeChanged(object sender, EventArgs e)
        {
            ItemQuantityWorldObject worldObject = sender as ItemQuantityWorldObject;

            // Ignored until the remaining time reaches zero or below.
            if (worldObject.ExpireRemainTime > 0)
                return;

            worldObject.ExpireRemainTimeChanged -= OnItemExpireRemainTimeChanged;
            // The expired item drops out of TargetPosition, the finish check and Finish, and
            // Items.Count falls below TotalItemsCount.
            Items.Remove(worldObject);
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            // Navigation targets are updated only while the mission is in progress.
            if (MissionState == MissionState.InProgress)
            {
                City city = PlayerManager.Instance.Player.City;

                // This mirrors TargetPosition: a single target while the vehicle has goods
                // capacity, otherwise a list of all loose item positions plus the start place if
                // items wait there.
                if (Vehicle != null && Vehicle.GoodsCapacity > 0)
                {
                    city.PossibleNavigationTarget = TargetPosition;
                }
                else
                {
                    List<Vector3g> possibleNavigationTargets = new List<Vector3g>();
                    possibleNavigationTargets.AddRange(Items.Where(i => !i.IsAttached).Select(i => i.Position));
                    if (Items.Any(o => o.Owner == StartPlace))
                        possibleNavigationTargets.Add(StartPlace.Position);

                    city.PossibleNavigationTargets = possibleNavigationTargets;
                }

                StartPlace.Change();
                Destination.Change();
            }
        }



        protected override ICommand CreateFinishCommand()
        {
            return new PickupMissionFinishCommand(this);
        }

        protected override ICommand CreateFailCommand()
        {
            return new PickupMissionFailCommand(this);
        }

        /// <summary>
        /// Re-evaluates whether the mission can finish whenever an item attaches to the
        /// destination, an item changes, or an item expires.
        /// </summary>
        protected class PickupMissionFinishCommand : MissionFinishCommand
        {
            public PickupMissionFinishCommand(PickupMission mission) : base(mission)
            {
            }

            protected override void SubscribeEvents()
            {
                base.SubscribeEvents();
                ((PickupMission) _mission).Destination.ItemAttached += OnDestinationItemAttached;
                // This subscribes only to the items in Items at that moment; UnsubscribeEvents
                // walks the same list.
                foreach (ItemQuantityWorldObject item in ((PickupMission) _mission).Items)
                {
                    item.Changed += OnItemChanged;
                    item.ExpireRemainTimeChanged += OnItemExpireRemainTimeChanged;
                }
            }

            protected override void UnsubscribeEvents()
            {
                PickupMission mission = (PickupMission) _mission;
                mission.Destination.ItemAttached -= OnDestinationItemAttached;
                foreach (ItemQuantityWorldObject item in mission.Items)
                {
                    item.Changed -= OnItemChanged;
                    item.ExpireRemainTimeChanged -= OnItemExpireRemainTimeChanged;
                }
                base.UnsubscribeEvents();
            }

            protected override ICommandData InternalCanExecute()
            {
                PickupMission mission = (PickupMission) _mission;
                ParkingPlace destination = mission.Destination;
                ICommandData result = base.InternalCanExecute();
                // The item check runs only when the base check passes; with an empty Items list,
                // the base result is returned unchanged.
                if (result.IsOk())
                {
                    foreach (ItemQuantityWorldObject item in mission.Items)
                    {
                        // A single item that is not attached to the destination blocks finishing
                        // with IncorrectMissionState.
                        if (!item.IsAttached || item.Owner != destination)
                        {
                            return CommandData.GetData(CommandStatus.IncorrectMissionState);
                        }
                    }
                }
                
                return result;
            }

            private void OnDestinationItemAttached(ItemQuantityWorldObject obj)
            {
                CheckCanExecute();
            }

            private void OnItemChanged(object sender, EventArgs eventArgs)
            {
                CheckCanExecute();
            }

            private void OnItemExpireRemainTimeChanged(object sender, EventArgs e)
            {
                ItemQuantityWorldObject worldObject = sender as ItemQuantityWorldObject;

                // Only expiry (remaining time zero or below) triggers a re-check, because that
                // item is then removed from Items.
                if (worldObject.ExpireRemainTime <= 0)
                    CheckCanExecute();
            }
        }

        protected class PickupMissionFailCommand : MissionFailCommand
        {
            public PickupMissionFailCommand(PickupMission mission) : base(mission)
            {
            }

            /// <summary>
            /// No extra conditions: failing is allowed exactly when the base command allows it.
            /// </summary>
            protected override ICommandData InternalCanExecute()
            {
                return base.InternalCanExecute();
            }
        }
    }
}
