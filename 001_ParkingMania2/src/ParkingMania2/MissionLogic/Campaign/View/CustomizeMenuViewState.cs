/*
 * States of the customize menu; UpgradeType has value 0 and is the default.
 */
namespace ParkingMania2.MissionLogic.Campaign.View
{
    public enum CustomizeMenuViewState
    {
        UpgradeType,
        EnableUpgrade
    }
}
