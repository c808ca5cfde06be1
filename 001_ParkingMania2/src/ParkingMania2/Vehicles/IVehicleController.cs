/*
 * Controller contract: it can be toggled, holds a controlled vehicle, and drives a given vehicle.
 */
namespace ParkingMania2.Vehicles
{
    public interface IVehicleController
    {
        bool Enabled { get; set; }

        IVehicle ControlledVehicle { get; set; }

        void DriveVehicle(IVehicle vehicle);
    }
}
