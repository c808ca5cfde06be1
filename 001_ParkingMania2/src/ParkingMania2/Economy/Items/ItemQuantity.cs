using System;
using FullSerializer;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// An item type with a count. Item properties (kind, level, capacities) come from the item
    /// definition in ItemManager; capacities are per item times Quantity.
    /// </summary>
    [fsObject]
    public class ItemQuantity : AbstractEntity, IItem, IChangable<ItemQuantityEventArgs>
    {
        public ItemQuantity()
        {
        }

        public ItemQuantity(ItemType itemType, long quantity)
        {
            ItemType = itemType;
            Quantity = quantity;
        }

        public ItemQuantity(IItem item, long quantity) : this(item.ItemType, quantity)
        {
        }

        public ItemType ItemType { get; set; }

        public long Quantity { get; set; }

        [fsIgnore]
        public IItem Item
        {
            get { return ItemManager.GetItem(ItemType); }
        }

        [fsIgnore]
        public ItemKind ItemKind
        {
            get { return Item == null ? ItemKind.None : Item.ItemKind; }
        }

        [fsIgnore]
        public ulong ItemLevel
        {
            get { return Item == null ? 0UL : Item.ItemLevel; }
        }

        [fsIgnore]
        public ulong Capacity
        {
            get { return Item == null ? 0UL : Item.Capacity * (ulong) Math.Max(0L, Quantity); }
        }

        [fsIgnore]
        public ulong HumanCapacity
        {
            get { return Item == null ? 0UL : Item.HumanCapacity * (ulong) Math.Max(0L, Quantity); }
        }

        public event EventHandler<ItemQuantityEventArgs> Changed;

        /// <summary>
        /// Raised by Interact; a storage holding the item passes it on as ItemInteracted.
        /// </summary>
        public event Action<ItemQuantity> Interacted;

        public void Add(long count)
        {
            var before = Clone();
            Quantity += count;
            Change(new ItemQuantityEventArgs(before, this));
        }

        /// <summary>
        /// Returns false and changes nothing when fewer than count are held.
        /// </summary>
        public bool Remove(long count)
        {
            if (Quantity < count)
                return false;

            var before = Clone();
            Quantity -= count;
            Change(new ItemQuantityEventArgs(before, this));
            return true;
        }

        public void Interact()
        {
            if (Interacted != null)
                Interacted(this);
        }

        public virtual ItemQuantity Clone()
        {
            return new ItemQuantity(ItemType, Quantity);
        }

        /// <summary>
        /// Value comparison (type and count); object.Equals stays by reference.
        /// </summary>
        public bool Equals(ItemQuantity other)
        {
            return other != null && ItemType == other.ItemType && Quantity == other.Quantity;
        }

        public void Change()
        {
            Change(new ItemQuantityEventArgs(this, this));
        }

        public void Change(ItemQuantityEventArgs args)
        {
            if (Changed != null)
                Changed(this, args);
        }

        public override string ToString()
        {
            return string.Format("{0}x{1}", ItemType, Quantity);
        }
    }
}
