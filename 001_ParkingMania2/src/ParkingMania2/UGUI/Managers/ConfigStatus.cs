/*
 * Config update states; None is 0 and so is the default value.
 */
namespace ParkingMania2.UGUI.Managers
{
    public enum ConfigStatus
    {
        None,
        Updating,
        Success,
        Fail
    }
}
