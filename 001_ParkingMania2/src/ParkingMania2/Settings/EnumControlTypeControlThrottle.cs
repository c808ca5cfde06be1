/*
 * Throttle control modes; Auto is 0 and so is the default value.
 */
namespace ParkingMania2.Settings
{
    public enum EnumControlTypeControlThrottle
    {
        Auto,
        Manual,
        ForwardBackward
    }
}
