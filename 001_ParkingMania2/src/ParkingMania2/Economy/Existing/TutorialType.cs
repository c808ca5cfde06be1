/*
 * Names each tutorial, with None first as the default. Values follow declared order, so inserting
 * a member shifts every value after it.
 */
namespace ParkingMania2.Economy.Existing
{
    public enum TutorialType
    {
        None,
        GarageTutorial,
        CarsTutorial,
        RepairTutorial,
        MapTutorial,
        CloudTutorial,
        VehicleLevelUpTutorial,
        VehicleComponentLevelUpTutorial,
        CustomizeColorTutorial,
        CustomizeUpgradeTutorial,
        HUDTutorial,
        BuyVehicleTutorial,
        UpgradeVehicleTutorial,
        VehicleBrokenTutorial
    }

}
