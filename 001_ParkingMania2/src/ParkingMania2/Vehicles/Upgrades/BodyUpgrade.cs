namespace ParkingMania2.Vehicles.Upgrades
{
    /// <summary>
    /// Body part (bumper, spoiler, ...) that replaces the vehicle's default part of the same Type.
    /// </summary>
    public class BodyUpgrade : AbstractUpgrade
    {
    }
}
