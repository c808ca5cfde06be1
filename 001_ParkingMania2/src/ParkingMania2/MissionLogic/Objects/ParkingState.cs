/*
 * Parking check outcomes; Parked and Good are aliases that share value 0 with Ok, so all three
 * compare equal.
 */
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public enum ParkingState
    {
        Ok = 0,
        OutOfMaximumParkingSpeed = 1,
        NotInside = 2,
        WrongDirection = 3,
        Parked = Ok,
        Good = Ok,
    }
}
