/*
 * Extension methods on City that manage item-quantity world objects. Adding registers and
 * initializes an object, stores it in the city's list, gives it a randomized detach time limit and
 * subscribes the city to its expiry updates; removal undoes these steps. Attach and detach link an
 * object to an owner, keep a VehicleSaleInfo owner's contents in step, and raise Change
 * notifications. GenerateGarbage spawns garbage from a shuffled copy of City.GarbageInfos, subject
 * to distance rules.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using System;
using System.Linq;
using UnityEngine;

namespace ParkingMania2.Economy
{
    public static class CityExtension
    {
        /// <summary>
        /// Shared by the detach-time jitter and the garbage shuffle.
        /// </summary>
        public static System.Random _random = new System.Random();

        public static void AddItemQuantityWorldObject(this City city, ItemQuantityWorldObject worldObject)
        {
            worldObject.Register(EntityContainer.Instance);
            worldObject.Initialize();

            city.ItemQuantityObjects.Add(worldObject);

            // NextDouble is in [0, 1), so the limit falls in [1, 2) times the city limit; with a
            // city limit of 60 and a draw of 0.25, the limit is 75.
            worldObject.DetachTimeLimit = (float)(1 + _random.NextDouble()) * city.WorldObjectExpireTimeLimit;
            worldObject.ExpireRemainTimeChanged += city.OnWorldObjectExpireRemainTimeChanged;

            // The event fires only after registration, initialization and list insertion, so
            // handlers already find the object in ItemQuantityObjects.
            city.EmitItemQuantityWorldObjectAddedEvent(worldObject);
        }

        public static void RemoveItemQuantityWorldObject(this City city, ItemQuantityWorldObject worldObject)
        {
            // The city may be null; the object's own teardown below still runs.
            if (city != null)
            {
                worldObject.ExpireRemainTimeChanged -= city.OnWorldObjectExpireRemainTimeChanged;
                city.ItemQuantityObjects.Remove(worldObject);

                city.EmitItemQuantityWorldObjectRemovedEvent(worldObject);
            }

            // Teardown runs in the reverse order of AddItemQuantityWorldObject: Uninitialize
            // first, then Unregister.
            worldObject.Uninitialize();
            worldObject.Unregister(EntityContainer.Instance);
        }

        public static void AttachItemQuantityWorldObject(
            this City city,
            ItemQuantityWorldObject worldObject,
            IItemQuantityHolder owner,
            bool raiseEvent = true)
        {
            // An object that is already attached is left unchanged, so a VehicleSaleInfo owner
            // never receives its quantity twice.
            if (!worldObject.IsAttached)
            {
                worldObject.Owner = owner;

                if (owner is VehicleSaleInfo)
                {
                    var saleInfo = (VehicleSaleInfo)owner;

                    saleInfo.Add(worldObject.ItemQuantity, false);
                }

                // The owner rearranges the items the city reports for it before it is told about
                // the new attachment.
                owner.ArrangeItems(city.GetItemsByOwner(owner));

                owner.AttachItemQuantityWorldObject(worldObject);

                worldObject.Change();
                city.Change();
            }
        }

        public static void DetachItemQuantityWorldObject(this City city, ItemQuantityWorldObject worldObject, bool raiseEvent = true)
        {
            if (worldObject.IsAttached)
            {
                if (worldObject.Owner is VehicleSaleInfo)
                {
                    var holder = (VehicleSaleInfo)worldObject.Owner;

                    holder.Remove(worldObject.ItemQuantity, false);
                }

                // The owner is captured before Owner is cleared, because the detach callback below
                // still needs it.
                var owner = worldObject.Owner;

                worldObject.Owner = null;

                // With raiseEvent false, the owner callback is skipped, but Owner is still cleared
                // and Change still fires.
                if (raiseEvent)
                {
                    owner.DettachItemQuantityWorldObject(worldObject);
                }

                worldObject.Change();

                if (city != null)
                {
                    city.Change();
                }
            }
        }

        public static void GenerateGarbage(this City city)
        {
            var originGarbageInfos = City.GarbageInfos;

            // Ordering on random keys shuffles a new list, which leaves City.GarbageInfos in its
            // original order.
            var garbageInfos = originGarbageInfos.OrderBy(g => _random.Next()).ToList();

            var playerPosition = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Position;

            // GarbageMaxCount limits how many candidates are examined, not how many spawn; with a
            // maximum of 10 and 3 candidates rejected, only 7 spawn.
            for (int i = 0; i < garbageInfos.Count && i < city.GlobalVariables.GarbageMaxCount; ++i)
            {
                // A candidate spawns only if it is more than 15 units from the player, and every
                // existing garbage object has a different Id and lies more than 5 units away.
                // Non-garbage items never block a candidate, and garbage added earlier in this
                // loop counts for later candidates.
                if (Geometry.Primitives.Vector3g.Distance(playerPosition, garbageInfos[i].Position) > 15.0f &&
                    city.ItemQuantityObjects.All(
                    item => item.ItemQuantity.ItemType != ItemType.Garbage ||
                    (item.Id != garbageInfos[i].Id &&
                    Geometry.Primitives.Vector3g.Distance(item.Position, garbageInfos[i].Position) > 5.0f)))
                {
                    city.AddItemQuantityWorldObject(
                        new ItemQuantityWorldObject(
                            new ItemQuantity(garbageInfos[i].ItemType, garbageInfos[i].Quantity))
                    {
                        Id = garbageInfos[i].Id,
                        Position = garbageInfos[i].Position,
                        CanBeAttachedSelf = true
                    });
                }
            }
        }
    }
}
