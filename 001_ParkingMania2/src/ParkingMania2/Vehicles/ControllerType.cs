/*
 * Internal controller kinds, input or AI; InputController is 0.
 */
namespace ParkingMania2.Vehicles
{
    internal enum ControllerType
    {
        InputController,
        AIController
    }
}
