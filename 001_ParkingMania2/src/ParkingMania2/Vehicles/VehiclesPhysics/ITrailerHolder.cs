/*
 * Trailer coupling contract: a tractor flag, the attached trailer, and attaching to or detaching
 * from a tractor with keepRotation and breakable options.
 */
using UnityEngine;

namespace ParkingMania2.Vehicles.VehiclesPhysics
{
    public interface ITrailerHolder
    {
        bool IsTractor { get; }

        IVehiclePhysics AttachedTrailer { get; }

        void AttachToTractor(IVehiclePhysics tractor, bool keepRotation, bool breakable);

        void DetachFromTractor();
    }
}
