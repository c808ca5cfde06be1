/*
 * Runs a tutorial that appears once no unlocked mission pack is left to play and points the player
 * at the cheapest locked pack. If that pack's first mission needs the FREE_CAR_ID vehicle, it
 * gifts a special suitcase holding that vehicle's card. StartTutorial makes these selections and
 * adds the suitcase before the base class marks the tutorial active. CompleteTutorial takes the
 * suitcase back and records that the gift was made.
 */
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Missions;
using System;
using System.Linq;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class BuyVehicleTutorial : Tutorial, ITutorialWithSuitcase
    {
        public const string FREE_CAR_ID = "chevy";

        public BuyVehicleTutorial()
        {

        }

        public BuyVehicleTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart(); }
        }

        public override bool CanSkip
        {
            // Skipping is allowed only while no award suitcase is held, so a start that gifted one
            // cannot be skipped.
            get { return TutorialAwardSuitcase == null; }
        }

        [fsIgnore] public IMissionPack SelectMissionPack { get; protected set; }

        [fsIgnore] public VehicleSaleInfo BuyVehicleSaleInfo { get; protected set; }

        [fsIgnore] public Suitcase TutorialAwardSuitcase { get; protected set; }

        /// <summary>
        /// Not marked fsIgnore, so unlike the selections above it is saved with the tutorial.
        /// </summary>
        public bool IsSuitcaseAlreadyGifted { get; set; }

        public override void StartTutorial()
        {
            SelectMissionPack = GetPoorNotCompleteMissionPack();
            var vehicleSaleInfo = GetVehicle(SelectMissionPack);
            // Keeps the vehicle only when its Id matches FREE_CAR_ID ignoring case; any other
            // required car leaves BuyVehicleSaleInfo null and no suitcase is made.
            BuyVehicleSaleInfo = vehicleSaleInfo == null || !vehicleSaleInfo.Id.Equals(FREE_CAR_ID, StringComparison.InvariantCultureIgnoreCase) ? null : vehicleSaleInfo;
            if (BuyVehicleSaleInfo != null && !IsSuitcaseAlreadyGifted)
            {
                TutorialAwardSuitcase = PlayerManager.Instance.Player.CreateSpecialSuitcase(BuyVehicleSaleInfo.CardPurchase.Card);
            }
            
            if (TutorialAwardSuitcase != null)
                PlayerManager.Instance.Player.AddSuitcase(TutorialAwardSuitcase);

            base.StartTutorial();
        }

        public override void CompleteTutorial()
        {
            SelectMissionPack = null;
            BuyVehicleSaleInfo = null;
            if (TutorialAwardSuitcase != null)
            {
                PlayerManager.Instance.Player.RemoveSuitcase(TutorialAwardSuitcase);
                TutorialAwardSuitcase = null;
            }
            // Set even when no suitcase existed, so no later StartTutorial creates one.
            IsSuitcaseAlreadyGifted = true;
            base.CompleteTutorial();
        }

        private bool InternalCanStart()
        {
            var player = PlayerManager.Instance.Player;
            // Any pack that is both incomplete and unlocked blocks the start, so progress must
            // depend on a locked pack.
            if (player.City.GetMissionPacks().Any(p => !p.IsComplete && !p.IsLocked))
                return false;

            return GetPoorNotCompleteMissionPack() != null;
        }

        private IMissionPack GetPoorNotCompleteMissionPack()
        {
            var player = PlayerManager.Instance.Player;
            return player.City.GetMissionPacks()
                .Where(p => !p.IsComplete && p.IsLocked)
                .OrderBy(p =>
                {
                    var vehicle = GetVehicle(p);
                    // Packs with no resolvable vehicle sort as long.MaxValue, so they come last;
                    // e.g. vehicles with SpeindingItemCount 500 and 200 plus a pack with none
                    // order as 200, 500, none, and the 200 pack is chosen.
                    return vehicle != null ? vehicle.CardPurchase.SpeindingItemCount() : long.MaxValue;
                })
                .FirstOrDefault();
        }

        private VehicleSaleInfo GetVehicle(IMissionPack missionPack)
        {
            // Only the first mission's RequiredCarId decides the vehicle; an empty pack, or a
            // first mission without config data, yields null.
            if (missionPack.Missions.Count <= 0)
                return null;

            MissionInfo? missionInfo = missionPack.Missions[0].ConfigMissionInfo;

            if (!missionInfo.HasValue)
                return null;

            return PlayerManager.Instance.Player.Garage.GetVehicleById(missionPack.Missions[0].ConfigMissionInfo.Value.RequiredCarId);
        }
    }
}
