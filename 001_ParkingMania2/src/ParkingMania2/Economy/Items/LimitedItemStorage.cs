using System.Collections.Generic;
using FullSerializer;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Storage of capped quantities: adding fails when an entry would pass its MaxQuantity.
    /// </summary>
    [fsObject]
    public class LimitedItemStorage<T> : ItemStorage<T> where T : ItemLimitedQuantity
    {
        public LimitedItemStorage()
        {
        }

        public LimitedItemStorage(IEnumerable<T> items) : base(items)
        {
        }

        public new bool Add(ItemQuantity item)
        {
            T stored = GetItemQuantity(item.ItemType);
            if (stored != null && stored.Quantity + item.Quantity > stored.MaxQuantity)
                return false;

            return base.Add(item);
        }
    }
}
