/*
 * Pushes configuration into game objects through one Update overload per target type, reaching
 * from the player and city to missions, the garage, store purchases and card generation. Shared
 * values are exposed through GlobalVariables. The overload is chosen by the argument's static
 * type, so a subclass passed through a base-typed reference reaches the base overload. Every
 * overload returns nothing, so any effect shows up in the argument or in the implementation.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Economy.Store;

namespace ParkingMania2.Economy.Config {

    public interface IConfig {

        void Update(Player player);

        void Update(City city);

        /// <summary>
        /// The campaign types are written with their namespace path because they are not covered by
        /// the usings.
        /// </summary>
        void Update(MissionLogic.Campaign.Campaign campaign);
        void Update(MissionLogic.Campaign.BaseCampaignMission mission);

        void Update(AbstractMission mission);

        void Update(Garage garage);

        void Update(ItemManager manager);

        void Update(VehicleSaleInfo vehicleInfo);

        void Update(VehicleUpgradeCategory vehicleUpgradeCategory);

        void Update(VehicleComponent vehicleComponent);

        void Update(VehicleUpgrade vehicleUpgrade);

        void Update(VehicleSkin vehicleSkin);

        void Update(ParkingPlace place);

        void Update(AwardWorldHolder awardWorldHolder);

        void Update(DailyMissionItemCounter dailyMissionItemCounter);

        /// <summary>
        /// Each mission slot type is listed with its own overload.
        /// </summary>
        void Update(PickupMissionSlot slot);

        void Update(TaxiMissionSlot slot);

        void Update(PizzaMissionSlot slot);

        void Update(GarbageMissionSlot slot);

        void Update(CityState state);

        void Update(GameStore gameStore);

        void Update(ItemsIAPGamePurchase purchase);

        void Update(SuitcasePurchase purchase);

        void Update(MoneyPurchase purchase);

        void Update(CardPurchase purchase);

        void Update(CardGenerator cardGeneragor);

        /// <summary>
        /// A read-only property that sits beside the per-type updates.
        /// </summary>
        GlobalVariables GlobalVariables { get; }
    }

}
