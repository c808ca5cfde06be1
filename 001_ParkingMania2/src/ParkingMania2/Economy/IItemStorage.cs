/*
 * An entity that stores item quantities. Items can be added or removed by quantity, by item or by
 * type, and the storage can count holdings, check for required items and clear itself. Events
 * cover added, removed and interacted items. Counts are long, and add and remove return bool.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;

namespace ParkingMania2.Economy {

    public interface IItemStorage : IEntity
    {
        event Action<IItemStorage, ItemQuantity> ItemAdded;
        event Action<IItemStorage, ItemQuantity> ItemRemoved;
        event Action<IItemStorage, ItemQuantity> ItemInteracted;

        /// <summary>
        /// Callbacks are keyed by item type, so unregistering takes the same type and delegate.
        /// </summary>
        void RegisterChangeAction(ItemType itemType, Action<object, ItemQuantityEventArgs> action);
        void UnregisterChangeAction(ItemType itemType, Action<object, ItemQuantityEventArgs> action);

        #region Storage Data

        bool RemoveWhenEmpty { get; set; }

        bool Add(ItemQuantity item);
        bool Add(IItem item, long count);
        bool Add(ItemType itemType, long count);

        bool Remove(ItemQuantity item);
        bool Remove(IItem item, long count);
        bool Remove(ItemType itemType, long count);

        ItemQuantity GetItemQuantityClone(ItemType itemType);
        bool HasItems(IEnumerable<ItemQuantity> requiredItems);

        long CountOf(IItem item);
        long CountOf(ItemType itemType);

        void Clear();

        bool RemoveAll(IEnumerable<ItemQuantity> items);
        #endregion

    }

}
