/*
 * Decides whether a vehicle can be spawned at one spawn point without overlapping anything. The
 * vehicle is approximated by two spheres of radius Width/1.5, one forward and one back along the
 * spawn point's facing and raised above the ground. ReadyForSpawn tests these spheres first
 * against the registered freezing objects and then against physics colliders. Blocked keeps the
 * outcome of the last physics test.
 */
using UnityEngine;
using ParkingMania2.PrefabManagement;

namespace ParkingMania2.Traffic
{
public class SpawnPlace : MonoBehaviour {

    public VehiclePrefabInfo SpawningVehicle;
    public TrafficLinksGrid.SpawnPoint SpawnPoint;
    public bool Blocked = false;

    /// <summary>
    /// Example: Length 4 and Width 1.8 put the sphere centres 4/1.5 - 0.9, about 1.77, in front of
    /// and behind the spawn point, with radius 1.2; WheelRadius 0.35 lifts them by 0.9.
    /// SpawningVehicle must be set.
    /// </summary>
    public bool CollidedWithAnyColliders()
    {
        VehicleResourceLink vehicleLink = SpawningVehicle.Vehicle;

        Vector3 localForwardCollider;
        localForwardCollider = (SpawnPoint.lookAtPoint - SpawnPoint.position).normalized * (vehicleLink.Length / 1.5f - vehicleLink.Width / 2);
        Vector3 centerPoint = SpawnPoint.position + (2f * vehicleLink.WheelRadius + 0.2f) * Vector3.up;

        // Blocked is written only here, so it keeps its earlier value whenever ReadyForSpawn
        // returns before reaching this test.
        Blocked = Physics.CheckSphere(centerPoint + localForwardCollider, vehicleLink.Width/1.5f, ~Layers.LayerMaskGroundOrDefault & Layers.LayerMaskNotTriggers)
                    || Physics.CheckSphere(centerPoint - localForwardCollider, vehicleLink.Width/1.5f, ~Layers.LayerMaskGroundOrDefault & Layers.LayerMaskNotTriggers);

        return Blocked;
    }

    /// <summary>
    /// Returns false when no vehicle is chosen or the spawn point has no waypoint. When a freezing
    /// object is close, the physics test and its update of Blocked are skipped.
    /// </summary>
    public bool ReadyForSpawn()
    {
        if (SpawningVehicle == null || SpawnPoint.waypoint == null)
        {
            return false;
        }
        return !CollidedWithAnyFreezingObjects() && !CollidedWithAnyColliders();

    }

    public bool CollidedWithAnyFreezingObjects()
    {
        foreach (FreezingObject freezingObject in FreezingObject.FreezingObjects)
        {
            if (IsCloseToNonSpawnPoint(freezingObject))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// After this, ReadyForSpawn returns false until a new vehicle is assigned.
    /// </summary>
    public void Reset()
    {
        SpawningVehicle = null;
        SpawnPoint.link = null;
    }

    /// <summary>
    /// An object with non-zero bounds is tested as a box through Intersects. An object with
    /// zero-size bounds counts as a sphere of its Radius around its position, and is close when a
    /// centre distance is below Width/1.5 + Radius, compared squared.
    /// </summary>
    private bool IsCloseToNonSpawnPoint(FreezingObject freezingObject)
    {
        if (freezingObject == null)
            return false;

        Vector3 vehiclePosition = SpawnPoint.position;
        VehicleResourceLink vehicleLink = SpawningVehicle.Vehicle;

        if (freezingObject.Bounds.size.sqrMagnitude > 0)
        {
            if (Intersects(freezingObject)) //Doesn't check collision with cubecollider, only its bounds.
            {
                return true;
            }
            
        }
        else
        {
            Vector3 localForwardCollider;
            localForwardCollider = (SpawnPoint.lookAtPoint - SpawnPoint.position).normalized * (vehicleLink.Length / 1.5f - vehicleLink.Width / 2);
            Vector3 centerPoint = SpawnPoint.position + (2f * vehicleLink.WheelRadius + 0.2f) * Vector3.up;
            float sqrToleratedDistance = (vehicleLink.Width / 1.5f + freezingObject.Radius) * (vehicleLink.Width / 1.5f + freezingObject.Radius);

            if ((centerPoint + localForwardCollider - freezingObject.transform.position).sqrMagnitude < sqrToleratedDistance)
            {
                return true;
            }
            if ((centerPoint - localForwardCollider - freezingObject.transform.position).sqrMagnitude < sqrToleratedDistance)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves both sphere centres into the freezing object's local space and compares their squared
    /// distance to its Bounds with the squared radius, so Bounds is read as local to that object's
    /// transform.
    /// </summary>
    private bool Intersects(FreezingObject freezingObject)
    {
        VehicleResourceLink vehicleLink = SpawningVehicle.Vehicle;
        
        Vector3 localForwardCollider;
        localForwardCollider = (SpawnPoint.lookAtPoint - SpawnPoint.position).normalized * (vehicleLink.Length / 1.5f - vehicleLink.Width / 2);
        Vector3 centerPoint = SpawnPoint.position + (2f * vehicleLink.WheelRadius + 0.2f) * Vector3.up;

        float sqrToleratedDistance = vehicleLink.Width / 1.5f * (vehicleLink.Width / 1.5f);
        
        Vector3 sphereCenterInLocalCoordinates = freezingObject.transform.InverseTransformPoint(centerPoint + localForwardCollider);
        Vector3 sphereCenterPosInLocalCoordinates = freezingObject.transform.InverseTransformPoint(centerPoint - localForwardCollider);

        if (freezingObject.Bounds.SqrDistance(sphereCenterInLocalCoordinates) < sqrToleratedDistance)
        {
            return true;
        }
        if (freezingObject.Bounds.SqrDistance(sphereCenterPosInLocalCoordinates) < sqrToleratedDistance)
        {
            return true;
        }
        return false;
    }
}
}
