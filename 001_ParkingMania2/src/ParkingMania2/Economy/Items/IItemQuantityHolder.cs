/*
 * Holds item world objects: they are attached or detached one at a time, or arranged as a set, and
 * each of these actions has its own declared event.
 */
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Items
{
    public interface IItemQuantityHolder
    {
        event Action<ItemQuantityWorldObject> ItemAttached;
        event Action<ItemQuantityWorldObject> ItemDettached;
        event Action<IEnumerable<ItemQuantityWorldObject>> ItemsArranged;

        void AttachItemQuantityWorldObject(ItemQuantityWorldObject worldObject);
        void DettachItemQuantityWorldObject(ItemQuantityWorldObject worldObject);
        void ArrangeItems(IEnumerable<ItemQuantityWorldObject> items);
    }
}
