/*
 * Kind of campaign mission; None has value 0 and is the default.
 */
namespace ParkingMania2.MissionLogic.Campaign
{
    public enum CampaignMissionType
    {
        None,

        Procedural
    }
}
