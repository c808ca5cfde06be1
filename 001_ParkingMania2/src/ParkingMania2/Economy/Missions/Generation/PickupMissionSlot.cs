/*
 * Builds a pickup-truck freeride mission that carries cargo from one parking place to another.
 * GenerateMission picks a start and a destination and generates a cargo list of a single item
 * type. It publishes the distance and cargo figures to the shared parser context before asking the
 * base slot for experience, money and time-limit values. Those values become a complex award
 * together with a suitcase. If either selection step fails, null is returned instead of a mission.
 * MinCargoCount and MaxCargoCount, set through ApplyConfig, bound how many items are generated.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using UnityEngine;

namespace ParkingMania2.Economy.Missions.Generation
{
    [fsObject]
    public class PickupMissionSlot : AbstractMissionSlot
    {
        public const string ItemsCostKey = "items_cost";
        public const string ItemsCountKey = "items_count";
        public const string ItemsCapacityKey = "items_capacity";

        [ConfigData]
        public int MinCargoCount;

        [ConfigData]
        public int MaxCargoCount;

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Pickup; }
        }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.Pickup; }
        }

        public override IMission GenerateMission(IAward suitcaseAward = null, int missionCompleteCount = 0)
        {
            //выбираем два парковочных места
            var placesList = GetRandomPlaces(2);
            // On success GetRandomPlaces yields a start followed by one destination; anything
            // shorter means no valid pair existed.
            if (placesList == null || placesList.Count < 2) { return null; }

            var startPlace = placesList[0];
            var endPlace = placesList[1];
            var distance = GetDistance(startPlace, endPlace);

            //выбираем типы предметов и их количество
            var items = GenerateItemList();

            // An empty list means no item type fits the price cap, so there is no cargo to carry.
            if (items.Count == 0) { return null; }


            var inventory = PlayerManager.Instance.Player.Inventory;

            // Costs and capacities are summed per generated object, and each object holds one
            // unit, so 6 items costing 5 give an items_cost of 30.
            var itemCost = items.Sum(i => (long)ItemManager.GetItemCost(i.ItemQuantity.ItemType));
            var itemsCapacity = items.Sum(i => (long)i.ItemQuantity.Capacity);


            // All six constants must be in place before the getters below run, so that expressions
            // evaluated through this context can use them.
            _parserContext.AddConstant(MissionCompleteCountKey, missionCompleteCount);
            _parserContext.AddConstant(SessionTimeKey, PlayerManager.Instance.Player.SessionTime);
            _parserContext.AddConstant(DistanceKey, distance);
            _parserContext.AddConstant(ItemsCostKey, itemCost);
            _parserContext.AddConstant(ItemsCountKey, items.Count);
            _parserContext.AddConstant(ItemsCapacityKey, itemsCapacity);

            suitcaseAward = suitcaseAward ??
                                   new SuitcaseAward(AwardType.MissionAward, SuitcaseType.FreerideMission, VehicleKind, SuitcaseConfigurationId);

            var experienceCount = GetMissionExperienceAward();
            var moneyCount = GetMissionMoneyAward();

            var experienceAward =
                new RoundedItemsAward(AwardType.MissionAward,
                     new LuxuryItemsAward(
                         new ItemsAward(inventory,new List<ItemQuantity>  { new ItemQuantity(ItemType.Experience, experienceCount) })));

            var moneyAward =
                new RoundedItemsAward(AwardType.MissionAward,
                    new LuxuryItemsAward(
                        new ItemsAward(inventory, new List<ItemQuantity> { new ItemQuantity(ItemType.Money, moneyCount) })));

            var compAward = new ComplexAward(AwardType.MissionAward, new List<IAward> { experienceAward, moneyAward, suitcaseAward });
               
            // The time limit is cast to long, which drops any fractional part before the value is
            // widened back into the float parameter.
            var mission = GeneratePickupMission(placesList[0], placesList[1], items, Difficulty.Normal, compAward, (long)GetMissionTimeLimit());

            return mission;
        }



        /// <summary>
        /// Returns a start parking followed by count-1 randomly ordered destinations whose
        /// GetDistance from it is at least 100. A start is dropped when its squared plane distance
        /// to any parking with an active mission is at most MinimalSqrDistanceToActiveParking. The
        /// Count==0 check keeps Min from running on an empty sequence, which LINQ rejects. Only
        /// candidate lists with exactly count entries survive, each gets the same weight 1f, and
        /// RandomUtil.GetRandomItem picks among them with the slot's random.
        /// </summary>
        private List<ParkingPlace> GetRandomPlaces(int count)
        {
            var allParkings = GetParkingsWithMission();
            return RandomUtil.GetRandomItem(StartParkings.Where(
                x => allParkings.Count==0 || allParkings.Min(p => Vector3g.PlaneDistanceSquared(p, x.Position)) > MinimalSqrDistanceToActiveParking).Select(
                start =>
                {
                    var res=new List<ParkingPlace>();
                    res.Add(start);
                    res.AddRange(
                        DestinationParkings.Where(p => GetDistance(start, p) >= 100).OrderBy(x => _random.Next()).Take(count-1));
                    return res;
                }).Where(l => l.Count == count).ToDictionary(l => l, l => 1f),_random);
        }

        private List<ItemQuantityWorldObject> GenerateItemList()
        {
            // Without SlotInfo the price cap grows with the player's level: level 3 gives
            // sqrt(4)*20 = 40.
            var maxPrice = SlotInfo != null
                ? SlotInfo.Value.MaxPrice
                : System.Math.Sqrt(PlayerManager.Instance.Player.GetLevel() + 1) * 20;

            var allowableTypes = new List<ItemType>();
            foreach (ItemType t in System.Enum.GetValues(typeof (ItemType)).Cast<ItemType>())
            {
                // Garbage is never offered as pickup cargo.
                if (t == ItemType.Garbage)
                {
                    continue;
                }
                IItem capCalculator;
                // A type qualifies only if ItemManager knows it, its capacity and cost are both
                // positive, and the minimum cargo at that cost fits the cap. With MinCargoCount 2
                // and a cap of 40, a cost of 20 passes (40) and a cost of 25 does not (50).
                if (ItemManager.TryGetItem(t, out capCalculator) && capCalculator.Capacity > 0
                    && ItemManager.GetItemCost(capCalculator.ItemType) > 0
                    && (ulong)(MinCargoCount * (long)ItemManager.GetItemCost(capCalculator.ItemType)) <= maxPrice)
                {
                    allowableTypes.Add(t);
                }
            }

            if (allowableTypes.Count == 0)
            {
                return new List<ItemQuantityWorldObject>();
            }

            // One type is drawn uniformly, and the whole cargo uses that type.
            var itemType = allowableTypes[_random.Next(0, allowableTypes.Count)];
            var maxCountByPrice = maxPrice / ItemManager.GetItemCost(itemType);
            // The count is capped both by the price budget and by MaxCargoCount: a cap of 40 at
            // cost 5 gives 8, so a MaxCargoCount of 10 leaves 8.
            var maxCount = System.Math.Min((int) maxCountByPrice, MaxCargoCount);

            // Random.Next excludes its upper bound, hence maxCount + 1. With MinCargoCount 2 and
            // maxCount 8, the count falls in 4..8.
            var itemCount = _random.Next(
                System.Math.Max(MinCargoCount, maxCount / 2),
                maxCount + 1);

            // Each unit becomes its own world object of quantity 1 rather than one stack.
            var res = Enumerable.Repeat(itemType, itemCount).Select(i=>new ItemQuantity(i,1)).Select(q=>new ItemQuantityWorldObject(q)).ToList();  

            return res;
        }

        private PickupMission GeneratePickupMission(ParkingPlace start, ParkingPlace dest,
            List<ItemQuantityWorldObject> items,
            Difficulty difficulty, IAward award, float timeLimit = float.MaxValue)
        {
            return new PickupMission(difficulty, start, dest, items,
                award, timeLimit, float.MaxValue, MissionExpireTime);
        }

        #region overrides

        public override void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        #endregion
    }
}
