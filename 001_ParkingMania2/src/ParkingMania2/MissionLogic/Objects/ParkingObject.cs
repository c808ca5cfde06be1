/*
 * Decides whether a vehicle counts as parked in this slot and how well. The slot is a box centred
 * on this transform, sized from the vehicle's local bounds plus caller-given slack. IsParked runs
 * three checks in order and returns the first failure: speed, then containment, then optional
 * heading. GetParkedQuality grades the vehicle against the same box.
 */
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Vehicles.VehiclesPhysics;
using ParkingMania2.Vehicles;
using ParkingMania2.Economy.Visualization;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class ParkingObject : MonoBehaviour
    {
        /// <summary>
        /// Allowed heading deviation, in degrees, used by IsSameDir.
        /// </summary>
        private const float Epsilon = 30f;
        private const float MaximumParkingSpeed = 0.1388889f; //0.5 km/h

        public bool EnableMarker = false;
        /// <summary>
        /// Check if object is in right direction
        /// </summary>
        public bool CheckDirection = false;
        public ParkingState IsParked(IVehiclePhysics vehiclePhysics, Vector2 extents, bool changeVisualSize)
        {
            // Compares the squared speed vector against the constant; any value above it rejects
            // parking before any geometry is checked.
            if(vehiclePhysics.GetSpeed().sqrMagnitude > MaximumParkingSpeed)
            {
                return ParkingState.OutOfMaximumParkingSpeed;
            }

            bool result = HelperFunctions.ObjectInsideObject(vehiclePhysics.Transform, vehiclePhysics.LocalBounds, this.transform, new Bounds(Vector3.zero, UpdateSize(vehiclePhysics, extents, changeVisualSize)));

            if(!result)
            {
                return ParkingState.NotInside;
            }
            if(CheckDirection && !IsSameDir(vehiclePhysics.Transform))
            {
                return ParkingState.WrongDirection;
            }
            return ParkingState.Ok;
        }

        public PlayerKeyBuilder.ParkedQuality GetParkedQuality(IVehiclePhysics vehiclePhysics, Vector2 extents, bool changeVisualSize)
        {
            return HelperFunctions.GetParkedQuality(vehiclePhysics.Transform, vehiclePhysics.LocalBounds, this.transform, new Bounds(Vector3.zero, UpdateSize(vehiclePhysics, extents, changeVisualSize)));
        }

        private Vector3 _lastSize = Vector2.zero;

        private Vector3 UpdateSize(IVehiclePhysics vehiclePhysics, Vector2 extents, bool changeVisualSize)
        {
            // The slot size is the vehicle's own bounds plus extents on the x and z axes and a
            // fixed 12 on y. For example, bounds (2, 1.5, 4.5) with extents (1, 2) give a box of
            // (3, 13.5, 6.5).
            Vector3 size = vehiclePhysics.LocalBounds.size + new Vector3(extents.x, 12, extents.y);
            return size;
        }

        private bool IsSameDir(Transform obj)
        {
            float angleDif;
            // Euler y angles lie in [0, 360), so the raw difference lies in (-360, 360). The
            // following steps fold it into [-180, 180]. Example: vehicle 350 and slot 10 give 340,
            // which becomes -20, and that passes the 30-degree limit. A vehicle facing the
            // opposite way, 180 degrees off, fails.
            angleDif = obj.rotation.eulerAngles.y - transform.rotation.eulerAngles.y;
            angleDif %= 360.0f;
            if (angleDif > 180.0f)
                angleDif -= 360.0f;
            if (angleDif < -180.0f)
                angleDif += 360.0f;
            return Mathf.Abs(angleDif) < Epsilon;
        }
    }
}
