/*
 * Vehicle component kinds numbered 0 to 7, with Any set apart at 100.
 */
namespace ParkingMania2.Economy.Existing
{
    public enum VehicleComponentType
    {
        None,
        Engine,
        Brakes,
        Suspension,
        Transmission,
        Turbo,
        Electronics,
        AudioSystems,
        Any = 100
    }
}
