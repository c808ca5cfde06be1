/*
 * States of the upgrade menu; None has value 0 and is the default.
 */
namespace ParkingMania2.MissionLogic.Campaign.View
{
    public enum VehicleSaleInfoUpgradeMenuViewState
    {
        None,
        Selected
    }
}
