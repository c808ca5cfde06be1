/*
 * Compares ItemType keys by value for ItemManager's dictionaries; the shared Instance holds no
 * state, so one copy serves all.
 */
using System.Collections.Generic;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Comparer for ItemType keys that avoids boxing.
    /// </summary>
    public class ItemComparer : IEqualityComparer<ItemType>
    {
        public static readonly ItemComparer Instance = new ItemComparer();

        public bool Equals(ItemType x, ItemType y)
        {
            return x == y;
        }

        public int GetHashCode(ItemType obj)
        {
            // The integer value of the type is its hash, so equal types always hash alike.
            return (int) obj;
        }
    }
}
