namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Creates item quantities of a given class.
    /// </summary>
    public static class ItemQuantityFabric
    {
        public static T GetItemQuantity<T>(ItemType itemType, long quantity) where T : ItemQuantity, new()
        {
            return new T { ItemType = itemType, Quantity = quantity };
        }
    }
}
