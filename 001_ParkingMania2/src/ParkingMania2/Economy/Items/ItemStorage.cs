/*
 * Keeps one stored entry per item type and turns every change of those entries into Changed events
 * and per-type change actions. Add merges a quantity into an existing entry or stores a fresh copy
 * as a new entry. Remove takes quantity from an entry and, when RemoveWhenEmpty is set, drops an
 * entry that reaches zero. An entry is subscribed to only while the storage is initialized, and it
 * is registered with a container only while the storage is registered. So the Items setter, Add,
 * Remove and the lifecycle overrides all have to move those subscriptions and registrations
 * together with the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Inventory keyed by item type. Each entry is the storage's own instance: an added quantity
    /// is copied in, so the caller's object is never stored. Changes of an entry (also those made
    /// on the entry itself, e.g. ItemQuantity.Remove) are passed on as Changed and to the actions
    /// registered for its type.
    /// </summary>
    [fsObject]
    public class ItemStorage<T> : AbstractEntity, IItemStorage, IChangable<ItemQuantityEventArgs> where T : ItemQuantity
    {
        /// <summary>
        /// The dictionary uses ItemComparer.Instance as its key comparer, and the constructor
        /// always installs it. A dictionary assigned through the Items setter brings its own
        /// comparer.
        /// </summary>
        private Dictionary<ItemType, T> _items;
        /// <summary>
        /// Holds a multicast delegate per item type. After its last action is unregistered, a key
        /// can map to null, which Change checks for.
        /// </summary>
        private readonly Dictionary<ItemType, Action<object, ItemQuantityEventArgs>> _changeActions =
            new Dictionary<ItemType, Action<object, ItemQuantityEventArgs>>();
        /// <summary>
        /// Set only between Register and Unregister. While it is set, new entries from Add are
        /// registered with it and dropped entries are unregistered from it.
        /// </summary>
        private IEntityContainer _container;

        public ItemStorage()
        {
            Items = new Dictionary<ItemType, T>(ItemComparer.Instance);
            // Zero-quantity entries are neither created nor kept unless a caller turns this off.
            RemoveWhenEmpty = true;
        }

        public ItemStorage(IEnumerable<T> items) : this()
        {
            foreach (var item in items)
            {
                // A later item of the same type replaces an earlier one; the quantities are not
                // summed. No subscription happens here because the storage is not yet initialized.
                Items[item.ItemType] = item;
            }
        }

        public Dictionary<ItemType, T> Items
        {
            get { return _items; }
            set
            {
                // Before initialization there are no subscriptions, so swapping the dictionary
                // needs no rewiring. Once initialized, handlers move from the old entries to the
                // new ones, so the storage keeps no events from entries it no longer holds.
                if (_items != null && _initialized)
                    foreach (var item in _items.Values)
                        Unsubscribe(item);

                _items = value;

                if (_items != null && _initialized)
                    foreach (var item in _items.Values)
                        Subscribe(item);
            }
        }

        [fsIgnore]
        public bool RemoveWhenEmpty { get; set; }

        public ulong GoodsCapacity
        {
            // Sums Capacity over all entries as ulong, so an empty storage gives 0.
            get { return Items.Values.Aggregate(0UL, (sum, item) => sum + item.Capacity); }
        }

        public ulong HumansCapacity
        {
            // Sums HumanCapacity over all entries in the same way as GoodsCapacity.
            get { return Items.Values.Aggregate(0UL, (sum, item) => sum + item.HumanCapacity); }
        }

        public event Action<IItemStorage, ItemQuantity> ItemAdded;
        public event Action<IItemStorage, ItemQuantity> ItemRemoved;
        public event Action<IItemStorage, ItemQuantity> ItemInteracted;
        public event EventHandler<ItemQuantityEventArgs> Changed;

        public void RegisterChangeAction(ItemType itemType, Action<object, ItemQuantityEventArgs> action)
        {
            Action<object, ItemQuantityEventArgs> actions;
            // A missing key leaves actions null, and null + action gives just action. This lets
            // the first registration for a type create the entry.
            _changeActions.TryGetValue(itemType, out actions);
            _changeActions[itemType] = actions + action;
        }

        public void UnregisterChangeAction(ItemType itemType, Action<object, ItemQuantityEventArgs> action)
        {
            Action<object, ItemQuantityEventArgs> actions;
            // An unknown type is ignored. Removing the last action stores null rather than
            // removing the key.
            if (_changeActions.TryGetValue(itemType, out actions))
                _changeActions[itemType] = actions - action;
        }

        public IEnumerable<T> GetItems()
        {
            // Returns the live value collection, not a copy. Calling Add or Remove while
            // enumerating it will invalidate the enumeration.
            return Items.Values;
        }

        /// <summary>
        /// The stored entry of the type, or null when there is none.
        /// </summary>
        public T GetItemQuantity(ItemType itemType)
        {
            T item;
            Items.TryGetValue(itemType, out item);
            return item;
        }

        public ItemQuantity GetItemQuantityClone(ItemType itemType)
        {
            T item = GetItemQuantity(itemType);
            // A type with no entry gives a new zero quantity instead of null. Either way the
            // caller never gets the stored instance.
            return item != null ? item.Clone() : new ItemQuantity(itemType, 0);
        }

        public bool Add(ItemQuantity item)
        {
            T stored = GetItemQuantity(item.ItemType);
            // Merging into an existing entry raises no event here. The entry's own Changed event
            // carries the change, but only while the storage is initialized and subscribed to it.
            if (stored != null)
            {
                stored.Add(item.Quantity);
                return true;
            }

            // A zero quantity of a new type counts as success without creating an entry, because
            // RemoveWhenEmpty would drop such an entry anyway.
            if (item.Quantity == 0 && RemoveWhenEmpty)
                return true;

            // The clone is used when it already has the storage's entry type. Otherwise, for
            // example a plain ItemQuantity in a storage of a subclass, a T is built with its
            // parameterless constructor and only type and quantity are copied.
            stored = item.Clone() as T;
            if (stored == null)
            {
                stored = (T) Activator.CreateInstance(typeof(T));
                stored.ItemType = item.ItemType;
                stored.Quantity = item.Quantity;
            }
            Items[stored.ItemType] = stored;
            // The new entry joins the same container and lifecycle state as the storage, so it is
            // handled like entries that were present from the start.
            if (_container != null)
                stored.Register(_container);
            if (_initialized)
            {
                stored.Initialize();
                Subscribe(stored);
            }

            if (ItemAdded != null)
                ItemAdded(this, stored);
            // Before is null, which marks the change as a new entry. Change still finds the type
            // through After.
            Change(new ItemQuantityEventArgs(null, stored));
            return true;
        }

        public bool Add(IItem item, long count)
        {
            return Add(item.ItemType, count);
        }

        public bool Add(ItemType itemType, long count)
        {
            return Add(new ItemQuantity(itemType, count));
        }

        /// <summary>
        /// Fails, changing nothing, when fewer than the quantity are held.
        /// </summary>
        public bool Remove(ItemQuantity item)
        {
            T stored = GetItemQuantity(item.ItemType);
            // A type that is absent, or whose entry refuses the removal, fails unless zero was
            // asked for. Removing 0 of anything succeeds.
            if (stored == null || !stored.Remove(item.Quantity))
                return item.Quantity == 0;

            // The quantity change itself is reported through the entry's Changed event. Here only
            // the dropping of an emptied entry is handled, and it is unsubscribed and unregistered
            // so it no longer reaches this storage.
            if (stored.Quantity == 0 && RemoveWhenEmpty)
            {
                Items.Remove(stored.ItemType);
                Unsubscribe(stored);
                if (_container != null)
                    stored.Unregister(_container);
                if (ItemRemoved != null)
                    ItemRemoved(this, stored);
            }
            return true;
        }

        public bool Remove(IItem item, long count)
        {
            return Remove(item.ItemType, count);
        }

        public bool Remove(ItemType itemType, long count)
        {
            return Remove(new ItemQuantity(itemType, count));
        }

        public bool HasItems(IEnumerable<ItemQuantity> requiredItems)
        {
            // Each required quantity is compared with the stored count, with an absent type
            // counting as 0. An empty requirement list always passes.
            return requiredItems.All(item => CountOf(item.ItemType) >= item.Quantity);
        }

        public long CountOf(IItem item)
        {
            return CountOf(item.ItemType);
        }

        public long CountOf(ItemType itemType)
        {
            T item = GetItemQuantity(itemType);
            return item != null ? item.Quantity : 0L;
        }

        public void Clear()
        {
            // ToList takes a snapshot because Remove deletes dictionary entries during the loop.
            // With RemoveWhenEmpty off, the entries stay at zero quantity.
            foreach (var item in Items.Values.ToList())
            {
                Remove(item.ItemType, item.Quantity);
            }
        }

        /// <summary>
        /// Removes all or nothing.
        /// </summary>
        public bool RemoveAll(IEnumerable<ItemQuantity> items)
        {
            // The sequence is materialized so that the check and the removal see the same items
            // and it is enumerated only once.
            var list = items.ToList();
            if (!HasItems(list))
                return false;

            foreach (var item in list)
            {
                Remove(item);
            }
            return true;
        }

        public void Change()
        {
            // With no item in the arguments, only Changed is raised; the per-type actions need a
            // type.
            Change(new ItemQuantityEventArgs(null, null));
        }

        public void Change(ItemQuantityEventArgs args)
        {
            if (Changed != null)
                Changed(this, args);

            Action<object, ItemQuantityEventArgs> actions;
            // After is preferred, so a new entry is found by its own type. Before is the fallback
            // when After is null.
            var item = args.After ?? args.Before;
            if (item != null && _changeActions.TryGetValue(item.ItemType, out actions) && actions != null)
                actions(this, args);
        }

        public override void Register(IEntityContainer container)
        {
            // The base class registers first; the storage then records the container so that later
            // Adds can register new entries with it.
            base.Register(container);
            _container = container;
            foreach (var item in Items.Values)
            {
                item.Register(container);
            }
        }

        public override void Unregister(IEntityContainer container)
        {
            // Entries are unregistered before the container is forgotten and before the base class
            // unregisters, which is the reverse of Register.
            foreach (var item in Items.Values)
            {
                item.Unregister(container);
            }
            _container = null;
            base.Unregister(container);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            // Each entry is initialized before the storage subscribes to it, so its changes are
            // forwarded only after it is ready.
            foreach (var item in Items.Values)
            {
                item.Initialize();
                Subscribe(item);
            }
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            foreach (var item in Items.Values)
            {
                // The storage unsubscribes before each entry is uninitialized, so the teardown
                // raises no forwarded Changed events.
                Unsubscribe(item);
                item.Uninitialize();
            }
            return true;
        }

        private void Subscribe(T item)
        {
            item.Changed += OnItemChanged;
            item.Interacted += OnItemInteracted;
        }

        private void Unsubscribe(T item)
        {
            item.Changed -= OnItemChanged;
            item.Interacted -= OnItemInteracted;
        }

        private void OnItemChanged(object sender, ItemQuantityEventArgs args)
        {
            // Forwards the entry's change unchanged, so listeners and per-type actions receive the
            // same Before/After arguments.
            Change(args);
        }

        private void OnItemInteracted(ItemQuantity item)
        {
            if (ItemInteracted != null)
                ItemInteracted(this, item);
        }
    }
}
