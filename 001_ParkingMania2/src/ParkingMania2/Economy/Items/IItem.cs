/*
 * An item's type, kind, level and capacities; the level and capacities are unsigned.
 */
namespace ParkingMania2.Economy.Items
{
    public interface IItem
    {
        ItemType ItemType { get; }

        ItemKind ItemKind { get; }

        ulong ItemLevel { get; }

        ulong Capacity { get; }
        ulong HumanCapacity { get; }
    }
}
