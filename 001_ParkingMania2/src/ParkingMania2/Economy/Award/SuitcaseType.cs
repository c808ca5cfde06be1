/*
 * Lists where a suitcase comes from, each with an explicit value from zero to six.
 */
namespace ParkingMania2.Economy.Award
{
    public enum SuitcaseType
    {
        FreerideMission = 0,
        CampaignMission = 1,
        DailyMission = 2,
        Store = 3,
        WheelOfFortune = 4,
        SecretSpot = 5,
        PlayerLevelUp = 6
    }
}
