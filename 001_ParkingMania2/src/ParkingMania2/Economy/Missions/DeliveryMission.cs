/*
 * Models a delivery mission for light vehicles whose required items leave the player's inventory
 * when it completes. Two static helpers serve callers that gather requirements: MergeRequirements
 * sums several missions' needs into one limited storage, and CheckInventory reports the first
 * shortfall against the inventory. Initialize and Uninitialize add and remove the mission on its
 * Destination parking place after the base calls succeed.
 */
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Missions
{
    /// <summary>
    /// Delivery (e.g. pizza): RequiredItems are taken from the player's inventory when the
    /// mission is completed at Destination.
    /// </summary>
    [fsObject]
    public class DeliveryMission : AbstractFreerideMission
    {
        public DeliveryMission()
        {
            RequiredItems = new List<ItemQuantity>();
        }

        public DeliveryMission(Difficulty difficulty, ParkingPlace start, ParkingPlace destination, List<ItemQuantity> requiredItems, IAward award)
            : base(difficulty, start, award, float.MaxValue, float.MaxValue)
        {
            Destination = destination;
            RequiredItems = requiredItems;
        }

        /// <summary>
        /// Excluded from FullSerializer output, so saved data does not carry the required items.
        /// </summary>
        [fsIgnore]
        public List<ItemQuantity> RequiredItems { get; set; }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.LightWeight; }
        }

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Delivery; }
        }

        /// <summary>
        /// Adds the items to the requirements gathered in questItems.
        /// </summary>
        public static void MergeRequirements(LimitedItemStorage<ItemLimitedQuantity> questItems, List<ItemQuantity> requiredItems)
        {
            foreach (var item in requiredItems)
            {
                var stored = questItems.GetItemQuantity(item.ItemType);
                // An existing entry is increased in place, e.g. 2 stored plus 3 required gives 5;
                // a new type gets an entry capped at long.MaxValue.
                if (stored != null)
                    stored.Quantity += item.Quantity;
                else
                    questItems.Items[item.ItemType] = new ItemLimitedQuantity(item.ItemType, item.Quantity, long.MaxValue);
            }
        }

        /// <summary>
        /// The first requirement the inventory lacks, as item data, or Ok.
        /// </summary>
        public static ICommandData CheckInventory(ItemStorage<ItemQuantity> inventory, LimitedItemStorage<ItemLimitedQuantity> questItems)
        {
            foreach (var item in questItems.GetItems())
            {
                // The shortfall is required minus held; needing 5 while holding 3 returns data
                // with 2 missing and 5 required, and entries are checked in GetItems order, so
                // only the first shortfall is reported.
                var delta = item.Quantity - inventory.CountOf(item.ItemType);
                if (delta > 0)
                    return new ItemQuantityCommandData(item.ItemType, delta, item.Quantity);
            }
            return CommandData.Ok;
        }

        public override void Finish(bool completed)
        {
            // Items are removed only for a completed mission that is still active, and before
            // base.Finish runs.
            if (completed && IsActive)
                PlayerManager.Instance.Player.Inventory.RemoveAll(RequiredItems);
            base.Finish(completed);
        }

        public override bool Initialize()
        {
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

            if (Destination != null)
                Destination.RemoveMission(this);
            return true;
        }
    }
}
