namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Repair card definition; Capacity is the percent of health one card restores.
    /// </summary>
    public class RepairCardItem : Item
    {
        public RepairCardItem(ItemType itemType, ItemKind itemKind, ulong itemLevel, ulong capacity, ulong humanCapacity)
            : base(itemType, itemKind, itemLevel, capacity, humanCapacity)
        {
        }
    }
}
