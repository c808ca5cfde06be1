/*
 * Traffic vehicle spawn states; New is 0 and so is the default value.
 */
namespace ParkingMania2.Traffic
{
    public enum VehicleSpawnStatus
    {
        New,
        Spawned,
        OutOfPlayingArea
    }
}
