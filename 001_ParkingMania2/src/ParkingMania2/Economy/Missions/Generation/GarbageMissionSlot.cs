/*
 * Builds a garbage-collection freeride mission for a pickup vehicle. It works out how much must be
 * collected and puts that count and the player's progress into the shared parser context. It then
 * asks the base slot for experience, money and time-limit values and wraps them, together with a
 * suitcase, into one complex award. The mission starts at a randomly chosen start parking and is
 * handed to GarbageMission with float.MaxValue as its second limit and the slot's expiry time.
 * Configuration values reach the [ConfigData] fields through ApplyConfig.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using UnityEngine;

namespace ParkingMania2.Economy.Missions.Generation
{
    [fsObject]
    public class GarbageMissionSlot : AbstractMissionSlot
    {
        #region persistent fields


        public int _lastPosition;

        [ConfigData]
        public int MinCargoCount;

        [ConfigData]
        public int MaxCargoCount;

        [ConfigData]
        public string RequiredCountExpression;


        public const string RequiredCountKey = "required_count";
        #endregion

        #region properties

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Garbage; }
        }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.Pickup; }
        }

        #endregion

        #region public methods

        public override IMission GenerateMission(IAward suitcaseAward = null, int missionCompleteCount = 0)
        {
            var inventory = PlayerManager.Instance.Player.Inventory;



            // A slot with SlotInfo takes its MinCargoCount as the exact required count. Otherwise
            // RequiredCountExpression is parsed and evaluated against the constants the context
            // holds at this point, before the three added below, and the result is truncated to
            // int.
            var requiredCount =
                SlotInfo != null ? SlotInfo.Value.MinCargoCount : (int)ExpressionParser.ParseArithmetic(RequiredCountExpression, _parserContext).Evaluate();

            // The count is registered before the award and time-limit getters run, so expressions
            // evaluated afterwards through this context can use it.
            _parserContext.AddConstant(RequiredCountKey, requiredCount);


            _parserContext.AddConstant(MissionCompleteCountKey, missionCompleteCount);
            _parserContext.AddConstant(SessionTimeKey, PlayerManager.Instance.Player.SessionTime);

            // A suitcase award passed in by the caller is used as is; only null gets a new
            // freeride suitcase for this slot's vehicle kind.
            suitcaseAward = suitcaseAward ??
                                   new SuitcaseAward(AwardType.MissionAward, SuitcaseType.FreerideMission, VehicleKind, SuitcaseConfigurationId);

            var experienceCount = GetMissionExperienceAward();
            var moneyCount = GetMissionMoneyAward();

            // Each currency award nests an ItemsAward inside a LuxuryItemsAward inside a
            // RoundedItemsAward, and all of them pay into the current player's inventory.
            var experienceAward =
                new RoundedItemsAward(AwardType.MissionAward,
                     new LuxuryItemsAward(
                         new ItemsAward(inventory,new List<ItemQuantity>  { new ItemQuantity(ItemType.Experience, experienceCount) })));

            var moneyAward =
                new RoundedItemsAward(AwardType.MissionAward,
                    new LuxuryItemsAward(
                        new ItemsAward(inventory, new List<ItemQuantity> { new ItemQuantity(ItemType.Money, moneyCount) })));

            var compAward = new ComplexAward(AwardType.MissionAward, new List<IAward> { experienceAward, moneyAward, suitcaseAward });
               

            // Random.Next excludes its upper bound, so the range 0..Count-1 covers every start
            // parking.
            var startIndex = _random.Next(0, StartParkings.Count);

            var mission = GenerateGarbageMission(StartParkings[startIndex], requiredCount, Difficulty.Normal, compAward, GetMissionTimeLimit());

            return mission;
        }

        /// <summary>
        /// Without a time limit there is no practical limit; the expire time limit is separate and always
        /// MissionExpireTime.
        /// </summary>
        private GarbageMission GenerateGarbageMission(ParkingPlace start, long requiredCount, Difficulty difficulty, IAward award, float timeLimit = float.MaxValue)
        {
            return new GarbageMission(requiredCount, difficulty, start, award, timeLimit, float.MaxValue, MissionExpireTime);
        }

        #endregion

        #region overrides

        public override void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        #endregion
    }
}
