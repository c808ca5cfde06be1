/*
 * Vehicle parameter ids with fixed values: 0 to 10 for direct values and 11 to 14 for aggregated
 * ratings.
 */
namespace ParkingMania2.Economy.Existing
{
    public enum VehicleParameterType
    {
        //Current
        Mass = 0,
        MaxSpeed = 1,
        EnginePower = 2,
        MaxSteerAngle = 3,
        WheelSpringDistance = 4,
        WheelSpringForce = 5,
        WheelSpringDamper = 6,
        BreakingForce = 7,
        Capacity = 8,
        HumanCapacity = 9,
        GasolinePerKilometer = 10,

        //Aggregated
        Luxury = 11,
        Efficiency = 12,
        Accelerate = 13,
        Durability = 14
    }
}
