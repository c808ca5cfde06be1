/*
 * Vehicle control schemes; Car is 0 and so is the default value.
 */
namespace ParkingMania2.Settings
{
    public enum EnumControlTypeVehicle
    {
        Car,
        Forklift
    }
}
