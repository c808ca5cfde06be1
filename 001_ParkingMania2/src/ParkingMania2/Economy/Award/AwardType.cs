/*
 * Lists the sources an award can come from, each pinned to an explicit integer.
 */
namespace ParkingMania2.Economy.Award
{
    /// <summary>
    /// ATTETION: 
    /// Don't change values of the following constants. They are serialized!
    /// </summary>
    public enum AwardType
    {
        None = 0,
        MissionAward = 1,
        InMissionAward = 2,
        ParkingAward = 3,
        CrossroadAward = 4,
        DailyAward = 5,
        ExplorationAward = 6,
        PlayerLevelUp = 7,
        WatchAD = 8,
        MissionPackAward = 9,
        Purchase = 10,
        PurchaseOdd = 11,
        Mission = 12,
        Battle = 13,
        MissionReward = 14,
        SubMissionAward = 15,
        WatchAdForFreeRepairCard = 16,
        ScriptReward = 17,
        CoinTrigger = 18,
        /// <summary>
        /// New sources belong after the highest value, 19, so stored numbers keep their meaning.
        /// </summary>
        TrafficLightReward = 19
    }
}
