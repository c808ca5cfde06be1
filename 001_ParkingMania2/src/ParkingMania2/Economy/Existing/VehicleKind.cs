/*
 * Bit flags for vehicle kinds; Universal sets all 64 bits, so it contains every kind.
 */
using System;

namespace ParkingMania2.Economy.Existing {

    [Flags]
    public enum VehicleKind : ulong {
        None = 0,
        LightWeight = 0x01,
        Pickup = 0x02,
        Wagon = 0x04,
        Universal = 0xFFFFFFFFFFFFFFFF,
    }
}
