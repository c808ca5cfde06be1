/*
 * Builds a pizza delivery freeride mission for a light vehicle as a set of single-pizza deliveries
 * from one shared start parking to several destinations. GenerateMission picks the start, filters
 * and shuffles the destinations and decides the client count. It then randomly chooses whether the
 * deliveries run in parallel or in sequence. The route length estimated for that mode goes into
 * the parser context before the base slot's award and time-limit getters are used. Each delivery
 * carries its own sub-award, while the wrapping complex mission gets the per-delivery experience
 * and money multiplied by the client count, plus a suitcase. Tuple here is UniRx's type, since
 * System is not imported.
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

using UniRx;

namespace ParkingMania2.Economy.Missions.Generation
{
    [fsObject]
    public class PizzaMissionSlot : AbstractMissionSlot
    {
        [ConfigData]
        public float MinDeliveryRadiusSqr;

        [ConfigData]
        public int PizzaBonus;

        [ConfigData]
        public int MaxClientCount;

        [ConfigData]
        public long PizzaSellPrice;

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Pizza; }
        }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.LightWeight; }
        }

        public override IMission GenerateMission(IAward suitcaseAward = null, int missionCompleteCount = 0)
        {
            ComplexMission result = null;

            var missionsList = new List<IMission>();
            // Ordering by random keys shuffles the starts. FirstOrDefault gives null when there
            // are none, and then no mission is made.
            var startParking = StartParkings.OrderBy(p => _random.Next()).FirstOrDefault();

            if (startParking == null) { return null;}

            // A destination must clear the radius both by GetDistance with its extra flag set and
            // by straight squared distance, the latter only against a tenth of
            // MinDeliveryRadiusSqr. The survivors are shuffled, so taking the first count entries
            // is a random pick.
            var destParkings = DestinationParkings.Where(p =>
            {
                return GetDistance(p, startParking, true) > MinDeliveryRadiusSqr
                       && Vector3g.DistanceSquared(p.Position, startParking.Position) > MinDeliveryRadiusSqr/10;
            }).OrderBy(p => _random.Next()).ToList();


            // Without SlotInfo the count is 2 plus a random value below level/4. Level 8 gives
            // Next(2), so 2 or 3 clients; below level 4, Next(0) returns 0 and the count is 2.
            int count = SlotInfo != null ?
                SlotInfo.Value.MaxClientCount
                : 2 + _random.Next((int)PlayerManager.Instance.Player.GetLevel() / 4);
            

            // There cannot be more clients than suitable destinations; with zero clients the
            // still-null result is returned.
            count = System.Math.Min(count, destParkings.Count);
            if (count == 0) { return result; }

            // Even and odd random values choose parallel and sequential roughly half the time
            // each.
            var isParallel = _random.Next() % 2 == 0;
            _parserContext.AddConstant(MissionCompleteCountKey, missionCompleteCount);
            _parserContext.AddConstant(SessionTimeKey, PlayerManager.Instance.Player.SessionTime);

            var missions = new List<Tuple<ParkingPlace, ParkingPlace>>(count);
            for (var i = 0; i < count; i++)
            {
                

                // Every leg starts at the same start parking; only the destination differs.
                missions.Add(new Tuple<ParkingPlace, ParkingPlace>(startParking, destParkings[i]));
            }

            // A fixed 25 per extra client is added to the route length, so 3 clients add 50.
            var distance = (isParallel ? CalcDistanceForParallel(missions)
                : CalcDistanceForSequential(missions)) + (count - 1)*25;
            _parserContext.AddConstant(DistanceKey, distance);
            suitcaseAward = suitcaseAward == null
                ? new SuitcaseAward(AwardType.MissionAward, SuitcaseType.FreerideMission, VehicleKind, SuitcaseConfigurationId)
                : suitcaseAward;

            var experienceCount = GetMissionExperienceAward();
            var moneyCount = GetMissionMoneyAward();

            var timeLimit = 0f;
	        // If the configured time limit cannot be computed, the fallback is 80 per client, so 3
	        // clients get 240.
	        try
	        {
				timeLimit = GetMissionTimeLimit();
	        } 
			catch
	        {
                timeLimit = count * 80;
            }

            for (var i = 0; i < count; i++)
            {
                // Each delivery receives the full per-client experience and money as its own
                // sub-award.
                missionsList.Add(GenerateSinglePizzaDeliveryMission(missions[i].Item1, missions[i].Item2, experienceCount, moneyCount));

            }
            var inventory = PlayerManager.Instance.Player.Inventory;

            // The wrapper award scales by count: 3 clients at 100 money give 300.
            var experienceAward =
                new RoundedItemsAward(AwardType.MissionAward,
                     new LuxuryItemsAward(
                         new ItemsAward(inventory, new List<ItemQuantity> { new ItemQuantity(ItemType.Experience, count * experienceCount) })));

            var moneyAward =
                new RoundedItemsAward(AwardType.MissionAward,
                    new LuxuryItemsAward(
                        new ItemsAward(inventory, new List<ItemQuantity> { new ItemQuantity(ItemType.Money, count * moneyCount) })));

            var compAward = new ComplexAward(AwardType.MissionAward, new List<IAward> { experienceAward, moneyAward, suitcaseAward });

            // Only the container type differs between the two modes; the award and limits are the
            // same.
            if (isParallel)
            {
                result = new ParallelComplexMission(Difficulty.Normal, missionsList, compAward, timeLimit, 
    float.MaxValue, MissionExpireTime);
            }
            else
            {
                result = new SequentialComplexMission(Difficulty.Normal, missionsList, compAward, timeLimit, 
                    float.MaxValue, MissionExpireTime);
            }
            
            return result;
        }

        /// <summary>
        /// Chains the deliveries: start to the first destination, then each destination to the
        /// next, summing GetDistance over the legs in list order.
        /// </summary>
        private static float CalcDistanceForSequential(List<Tuple<ParkingPlace, ParkingPlace>> missions)
        {
            var result = 0f;

            for (var i = 0; i < missions.Count; i++)
            {
                var from = i == 0 ? missions[i].Item1 : missions[i - 1].Item2;
                var to = missions[i].Item2;

                result += GetDistance(from, to);
            }

            return result;
        }

        /// <summary>
        /// Gives a greedy nearest-neighbour estimate. From the first mission's start it repeatedly
        /// moves to the closest unvisited destination and adds that leg, so each destination is
        /// visited once.
        /// </summary>
        private static float CalcDistanceForParallel(List<Tuple<ParkingPlace, ParkingPlace>> missions)
        {
            var result = 0f;
            var visitedIndexList = new List<int>(missions.Count);

            for (var i = 0; i < missions.Count; i++)
            {
                // The previously chosen destination is the last index the helper recorded.
                var from = visitedIndexList.Count == 0
                    ? missions[0].Item1
                    : missions[visitedIndexList[visitedIndexList.Count - 1]].Item2;

                // The helper returns a distance, not an index, and records the chosen index in
                // visitedIndexList, which sets the next starting point.
                result += GetClosestToParkingPlaceMissionIndex(from, missions, visitedIndexList);
            }

            return result;
        }

        /// <summary>
        /// Scans destinations not yet in ignoreList and keeps the smallest GetDistance, with ties
        /// keeping the earlier index. It appends that index to ignoreList and returns its distance;
        /// when every index is ignored it returns 0 and changes nothing.
        /// </summary>
        private static float GetClosestToParkingPlaceMissionIndex(ParkingPlace from, List<Tuple<ParkingPlace, ParkingPlace>> missions, List<int> ignoreList)
        {
            var val = 0f;
            var index = -1;

            for (var i = 0; i < missions.Count; i++)
            {
                if (ignoreList.Contains(i)) { continue;}

                var to = missions[i].Item2;
                var dist = GetDistance(from, to);

                if (index == -1 || dist < val)
                {
                    index = i;
                    val = dist;
                }
            }


            if (index != -1)
            {
                ignoreList.Add(index);
            }
            return val;
        }

        /// <summary>
        /// Makes one delivery mission carrying a single pizza between the given places with its own
        /// award; no time limit or expiry is passed here.
        /// </summary>
        public IMission GenerateSinglePizzaDeliveryMission
            (ParkingPlace startPlace, ParkingPlace destPlace, long experience, long money)
        {
            var awards = GenerateAwardForSingleMission(experience, money);

            var items = new List<ItemQuantity>()
            {
                new ItemQuantity(ItemType.Pizza, 1)
            };


            return new DeliveryMission(Difficulty.Normal, startPlace, destPlace, items, awards);
        }

        public IAward GenerateAwardForSingleMission(long experience, long money)
        {
            var inventory = PlayerManager.Instance.Player.Inventory;

            var experienceAward =
                new RoundedItemsAward(AwardType.MissionAward,
                     new LuxuryItemsAward(
                         new ItemsAward(inventory, new List<ItemQuantity> { new ItemQuantity(ItemType.Experience, experience) })));

            var moneyAward =
                new RoundedItemsAward(AwardType.MissionAward,
                    new LuxuryItemsAward(
                        new ItemsAward(inventory, new List<ItemQuantity> { new ItemQuantity(ItemType.Money, money) })));

            // This award is tagged SubMissionAward and has no suitcase, unlike the mission-level
            // award.
            var compAward = new ComplexAward(AwardType.SubMissionAward, new List<IAward> { experienceAward, moneyAward });

            return compAward;
        }

        #region overrides

        public override void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        #endregion
    }
}
