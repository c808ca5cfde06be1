/*
 * Link navigation turn kinds; None is 0, and the values follow declaration order.
 */
namespace ParkingMania2.Waypoints
{
    public enum LinkNavigationType
    {
        None,
        Forward,
        Left90,
        Right90,
        Left180,
        Backward
    }
}
