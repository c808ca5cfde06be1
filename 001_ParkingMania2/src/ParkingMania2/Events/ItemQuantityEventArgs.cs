/*
 * Event arguments pairing an item quantity before a change with the one after it, with value
 * equality so two argument objects holding matching quantities compare equal.
 */
using System;

using ParkingMania2.Economy.Items;

namespace ParkingMania2.Events
{
    public class ItemQuantityEventArgs : EventArgs
    {
        public ItemQuantity Before;
        public ItemQuantity After;

        public ItemQuantityEventArgs(ItemQuantity before, ItemQuantity after)
        {
            Before = before;
            After = after;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var other = obj as ItemQuantityEventArgs;
            if (other == null)
                return false;

            // Each side counts as equal when both are null or when ItemQuantity.Equals accepts
            // them; a null on only one side makes the pair unequal.
            bool sameBefore = Before != null ? Before.Equals(other.Before) : other.Before == null;
            bool sameAfter = After != null ? After.Equals(other.After) : other.After == null;

            return sameBefore && sameAfter;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // ItemQuantity's hash stays by reference, so its compared values are hashed.
                hash = hash * 31 + (Before != null ? (int)Before.ItemType * 31 + Before.Quantity.GetHashCode() : 0);
                // With both sides null the result is (17 × 31 + 0) × 31 + 0 = 16337.
                hash = hash * 31 + (After != null ? (int)After.ItemType * 31 + After.Quantity.GetHashCode() : 0);
                return hash;
            }
        }

        public override string ToString()
        {
            return string.Format("ItemQuantityEventArgs(Before: {0}; After: {1})", Before, After);
        }
    }
}
