/*
 * Counts how much of one item type the player gains toward a daily goal, fed by inventory change
 * callbacks registered for RequiredItemType between Initialize and Uninitialize. Only increases
 * made while a fitting vehicle is selected count, and each one raises Changed; ApplyConfig lets an
 * IConfig update the goal's fields.
 */
using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Missions.Daily
{
    /// <summary>
    /// Goal: gain RequiredCount of RequiredItemType (e.g. the money still missing for a vehicle).
    /// </summary>
    [fsObject]
    public class DailyMissionItemCounter : DailyMissionElement, IConfigurable
    {
        public DailyMissionItemCounter()
        {
        }

        public DailyMissionItemCounter(VehicleKind vehicleKind, ItemType requiredItemType, long requiredCount)
        {
            VehicleKind = vehicleKind;
            RequiredItemType = requiredItemType;
            RequiredCount = requiredCount;
        }

        public ItemType RequiredItemType { get; set; }

        public long RequiredCount { get; set; }

        public long CompletedCount { get; set; }

        public override bool IsComplete
        {
            get { return CompletedCount >= RequiredCount; }
        }

        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            // RequiredItemType must stay fixed while the goal is initialized, because Uninitialize
            // unregisters using whatever value it holds at that time.
            PlayerManager.Instance.Player.Inventory.RegisterChangeAction(RequiredItemType, OnItemChanged);
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            PlayerManager.Instance.Player.Inventory.UnregisterChangeAction(RequiredItemType, OnItemChanged);
            return true;
        }

        private void OnItemChanged(object sender, ItemQuantityEventArgs e)
        {
            // A missing Before counts as zero, so a first appearance of 250 gains 250; Before 100
            // and After 250 gains 150, while a drop gives a negative value that the next test
            // skips.
            var gained = e.After.Quantity - (e.Before != null ? e.Before.Quantity : 0L);
            if (gained > 0 && IsSelectedVehicleFit)
            {
                CompletedCount += gained;
                Change();
            }
        }
    }
}
