/*
 * Traffic collision data: a count of near vehicles and an associated traffic light.
 */
namespace ParkingMania2.Traffic
{
    public struct TrafficCollisionInfo
    {
        public int NearVehicleCount;

        public TrafficLight TrafficLight;
    }
}
