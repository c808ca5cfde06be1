using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Registry of the item definitions and their costs, filled from the config (IConfig.Update).
    /// </summary>
    public class ItemManager
    {
        private static Dictionary<ItemType, IItem> _items = new Dictionary<ItemType, IItem>(ItemComparer.Instance);
        private static Dictionary<ItemType, ulong> _itemCosts = new Dictionary<ItemType, ulong>(ItemComparer.Instance);

        public static void SetItems(Dictionary<ItemType, IItem> items)
        {
            _items = items;
        }

        public static void SetItemCosts(Dictionary<ItemType, ulong> itemCosts)
        {
            _itemCosts = itemCosts;
        }

        /// <summary>
        /// Null for a type the config does not define.
        /// </summary>
        public static IItem GetItem(ItemType itemType)
        {
            IItem item;
            _items.TryGetValue(itemType, out item);
            return item;
        }

        public static bool TryGetItem(ItemType itemType, out IItem item)
        {
            return _items.TryGetValue(itemType, out item);
        }

        /// <summary>
        /// Money cost of one item; 0 when not defined.
        /// </summary>
        public static long GetItemCost(ItemType itemType)
        {
            ulong cost;
            _itemCosts.TryGetValue(itemType, out cost);
            return (long) cost;
        }

        public static IEnumerable<ItemType> GetItems(ItemKind itemKind)
        {
            return _items.Values.Where(item => item.ItemKind == itemKind).Select(item => item.ItemType).ToList();
        }
    }
}
