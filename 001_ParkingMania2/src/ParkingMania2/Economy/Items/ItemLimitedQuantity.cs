/*
 * Item quantity with an upper bound that callers can query through IsFull; nothing here clamps
 * Quantity to that bound.
 */
using FullSerializer;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Item quantity capped at MaxQuantity.
    /// </summary>
    [fsObject]
    public class ItemLimitedQuantity : ItemQuantity
    {
        public ItemLimitedQuantity()
        {
            // Without an explicit bound the cap is long.MaxValue, so IsFull is false for any
            // smaller quantity.
            MaxQuantity = long.MaxValue;
        }

        public ItemLimitedQuantity(ItemType itemType, long quantity, long maxQuantity) : base(itemType, quantity)
        {
            MaxQuantity = maxQuantity;
        }

        public long MaxQuantity { get; set; }

        public bool IsFull
        {
            // Uses >=, so a quantity above the cap also counts as full: MaxQuantity 10 with
            // Quantity 12 is full.
            get { return Quantity >= MaxQuantity; }
        }

        public override ItemQuantity Clone()
        {
            return new ItemLimitedQuantity(ItemType, Quantity, MaxQuantity);
        }
    }
}
