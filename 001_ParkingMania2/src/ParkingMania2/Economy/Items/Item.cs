/*
 * Read-only item definition: the constructor sets type, kind, level and the two capacities once,
 * and the private setters keep them fixed afterwards.
 */
namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Item definition from the config.
    /// </summary>
    public class Item : IItem
    {
        public Item(ItemType itemType, ItemKind itemKind, ulong itemLevel, ulong capacity, ulong humanCapacity)
        {
            ItemType = itemType;
            ItemKind = itemKind;
            ItemLevel = itemLevel;
            Capacity = capacity;
            HumanCapacity = humanCapacity;
        }

        public ItemType ItemType { get; private set; }

        public ItemKind ItemKind { get; private set; }

        public ulong ItemLevel { get; private set; }

        /// <summary>
        /// Capacity and HumanCapacity are unsigned, so they are never negative.
        /// </summary>
        public ulong Capacity { get; private set; }

        public ulong HumanCapacity { get; private set; }
    }
}
