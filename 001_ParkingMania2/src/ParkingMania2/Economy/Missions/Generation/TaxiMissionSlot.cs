/*
 * Generates taxi freeride missions for lightweight vehicles. It picks a start parking away from
 * parkings that already hold a mission and a destination at least 100 units from it, then stores
 * the mission count, session time and trip distance as parser constants before computing the
 * rewards. The reward combines experience, money and a suitcase, and a TaxiMission carrying a
 * random passenger count is returned.
 */
using FullSerializer;
using ParkingMania2.Algorithms;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Economy.Missions.Generation
{
    [fsObject]
    public class TaxiMissionSlot : AbstractMissionSlot
    {
        public const int MaxPassangerCount = 4;

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Taxi; }
        }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.LightWeight; }
        }

        public override IMission GenerateMission(IAward suitcaseAward = null, int missionCompleteCount = 0)
        {
            int count = 1;
            // Random.Next excludes its upper bound, so this yields 1 to 4 passengers.
            int passangerCount = _random.Next(1, MaxPassangerCount + 1);

            // Two places are needed, the start and one destination; any other result aborts
            // generation with null.
            List<ParkingPlace> places = GetRandomPlaces(count + 1);
            if (places == null || places.Count != count + 1)
                return null;

            ParkingPlace startParking = places[0];
            ParkingPlace endParking = places[count];
            float distance = GetDistance(startParking, endParking);
            // These constants are registered before the experience and money award values are
            // computed below.
            _parserContext.AddConstant(MissionCompleteCountKey, missionCompleteCount);
            _parserContext.AddConstant(SessionTimeKey, (float)PlayerManager.Instance.Player.SessionTime);
            _parserContext.AddConstant(DistanceKey, distance);

            ItemStorage<ItemQuantity> inventory = PlayerManager.Instance.Player.Inventory;
            // A default freeride suitcase is built only when the caller passes none.
            suitcaseAward = suitcaseAward ?? new SuitcaseAward(AwardType.MissionAward, SuitcaseType.FreerideMission, VehicleKind, this.SuitcaseConfigurationId);

            long missionExperienceAward = GetMissionExperienceAward();
            long missionMoneyAward = GetMissionMoneyAward();

            // The plain item award is wrapped first by LuxuryItemsAward and then by
            // RoundedItemsAward, each tagged as a mission award.
            ItemsAward experienceAward = new RoundedItemsAward(AwardType.MissionAward, new LuxuryItemsAward(new ItemsAward(inventory, new List<ItemQuantity>() { new ItemQuantity(ItemType.Experience, missionExperienceAward) }, false), false), false);
            ItemsAward moneyAward = new RoundedItemsAward(AwardType.MissionAward, new LuxuryItemsAward(new ItemsAward(inventory, new List<ItemQuantity>() { new ItemQuantity(ItemType.Money, missionMoneyAward) }, false), false), false);

            return GenerateTaxiMission(passangerCount, places[0], places[1], Difficulty.Normal, new ComplexAward(AwardType.MissionAward, new List<IAward>() { experienceAward, moneyAward, suitcaseAward }, false), GetMissionTimeLimit(), float.MaxValue, MissionExpireTime);
        }

        private List<ParkingPlace> GetRandomPlaces(int count)
        {
            var allParkings = GetParkingsWithMission();
            // A start qualifies when no parking has an active mission, or when its squared
            // distance to the nearest such parking exceeds the minimum.
            return StartParkings
                .Where(x => allParkings.Count == 0 || allParkings.Min(p => Vector3g.DistanceSquared(p, x.Position)) > MinimalSqrDistanceToActiveParking)
                .Select(start =>
                {
                    var l = new List<ParkingPlace>() { start };
                    // Destinations are shuffled by random keys, and the first count - 1 that are
                    // at least 100 units from the start are taken.
                    l.AddRange(DestinationParkings.Where(p => GetDistance(start, p) >= 100).OrderBy(x => _random.Next()).Take(count - 1));
                    return l;
                })
                .Where(l => l.Count == count)
                .ToDictionary(l => l, l => 1f)
                .GetRandomItem(_random);
        }

        public Difficulty GetDifficulty(int passangerCount)
        {
            // For example, 1 passenger gives Easy, 2 gives Normal, and 3 or 4 give Hard.
            return passangerCount <= 1 ? Difficulty.Easy : passangerCount < 3 ? Difficulty.Normal : Difficulty.Hard;
        }

        private TaxiMission GenerateTaxiMission(int passangerCount, ParkingPlace start, ParkingPlace destination, Difficulty difficulty, IAward award, float timeLimit = float.MaxValue, float damageLimit = float.MaxValue, float expireTimeLimit = float.PositiveInfinity)
        {
            // The passengers travel as an ItemQuantity of Human, and the slot's money and
            // experience expressions are copied onto the mission.
            return new TaxiMission(difficulty, start, destination, new ItemQuantity(ItemType.Human, (long)passangerCount), award, timeLimit, damageLimit, expireTimeLimit) 
            { 
                MoneyExpression = this.MoneyExpression,
                ExperienceExpression = this.ExperienceExpression
            };
        }

        public override void ApplyConfig(Config.IConfig config)
        {
            // The config writes its settings into this slot.
            config.Update(this);
        }
    }
}
