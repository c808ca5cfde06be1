/*
 * Initializes a system for a Location and its WaypointsRoot and tears it down again through
 * Unitialize.
 */
using ParkingMania2.Waypoints;

namespace ParkingMania2.Engine
{
    public interface ILocationSystem
    {
        void Initialize(Location location, WaypointsRoot waypointsRoot);

        void Unitialize(Location location, WaypointsRoot waypointsRoot);
    }
}
