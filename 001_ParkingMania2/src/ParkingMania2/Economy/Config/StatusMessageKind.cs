/*
 * Kinds of status message; None comes first, so it is the default value.
 */
namespace ParkingMania2.Economy.Config
{
    public enum StatusMessageKind
    {
        None,
        PlayerGasoline,
        VehicleHealth,
        MissionTime,
        Collision,
        Repeat
    }
}
