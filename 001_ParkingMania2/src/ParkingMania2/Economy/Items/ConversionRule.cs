using System.Collections.Generic;
using FullSerializer;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Exchange of ItemsForConversion for ResultItems, e.g. the money price of a level.
    /// </summary>
    [fsObject]
    public class ConversionRule : AbstractEntity
    {
        public ConversionRule() : this(new List<ItemQuantity>(), new List<ItemQuantity>())
        {
        }

        public ConversionRule(List<ItemQuantity> itemsForConversion) : this(itemsForConversion, new List<ItemQuantity>())
        {
        }

        public ConversionRule(List<ItemQuantity> itemsForConversion, List<ItemQuantity> resultItems)
        {
            ItemsForConversion = itemsForConversion;
            ResultItems = resultItems;
        }

        public List<ItemQuantity> ItemsForConversion { get; set; }

        public List<ItemQuantity> ResultItems { get; set; }

        /// <summary>
        /// Takes ItemsForConversion from the storage and adds ResultItems to it. Nothing happens,
        /// and false is returned, when the storage lacks any of the items to convert.
        /// </summary>
        public bool Apply(ItemStorage<ItemQuantity> storage)
        {
            if (!storage.RemoveAll(ItemsForConversion))
                return false;

            foreach (var item in ResultItems)
            {
                storage.Add(item);
            }
            return true;
        }
    }
}
