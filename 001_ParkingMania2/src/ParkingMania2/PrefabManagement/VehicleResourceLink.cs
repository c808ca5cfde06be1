/*
 * Extends ResourceLink with public Length, Width and WheelRadius values and a vehicle-type list
 * that is empty by default.
 */
using ParkingMania2.Vehicles;


namespace ParkingMania2.PrefabManagement
{
    public class VehicleResourceLink : ResourceLink
    {
        public float Length;
        public float Width;
        public float WheelRadius;

        public VehicleTypeEnum[] VehicleTypes = new VehicleTypeEnum[0];
    }
}
