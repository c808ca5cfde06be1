/*
 * Vehicle categories; All is 0 and so is the default value, while None is 6, not 0.
 */
namespace ParkingMania2.Vehicles
{
    public enum VehicleTypeEnum
    {
        All,
        Ground,
        Marine,
        HeavyCar,
        LightCar,
        Loader,
        None,
        Pedestrian
    }
}
