/*
 * Waypoint layout kinds; None is 0 and so is the default value.
 */
namespace ParkingMania2.Waypoints
{
    public enum LayoutType
    {
        None,
        Road,
        Courtyart
    }
}
