/*
 * Bit flags for freeride mission types, one bit each, so values combine with bitwise OR and can be
 * tested with HasFlag.
 */
using System;

namespace ParkingMania2.Economy.Missions {

    [Flags]
    public enum FreerideMissionType {
        None = 0,
        Taxi = 0X00000001,
        Contract = 0x00000002,
        Complex = 0x00000004,
        Pizza = 0x00000008,
        Campaign = 0x00000010,
        Pickup = 0x00000020,
        Delivery = 0x00000040,
        Garbage = 0x00000080,
        IsCollection = 0x00000100,
        Intersection = 0x00000200,
    }

}
