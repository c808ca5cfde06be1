/*
 * Link draw modes (automatic, always or never); Auto is 0.
 */
namespace ParkingMania2.Waypoints
{
    public enum LinkNavigationDrawMode
    {
        Auto,
        Always,
        Never
    }
}
