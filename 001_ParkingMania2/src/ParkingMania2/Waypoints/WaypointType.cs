/*
 * Flags enum: TrafficAndNavigation (3) equals Navigation (1) | Traffic (2).
 */
using System;

namespace ParkingMania2.Waypoints
{
    [Flags]
    public enum WaypointType
    {
        None = 0,
        Navigation = 1,
        Traffic = 2,
        TrafficAndNavigation = 3
    }
}
