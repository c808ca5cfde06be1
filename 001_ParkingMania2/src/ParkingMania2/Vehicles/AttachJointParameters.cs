/*
 * Holds Inspector-editable angular X, Y and Z limits and a break force, as data only.
 */
using ParkingMania2.Economy;
using UnityEngine;

namespace ParkingMania2.Vehicles
{
    public class AttachJointParameters : MonoBehaviour
    {
        public float AngularXLimit = 30.0f;

        public float AngularYLimit = 90.0f;

        public float AngularZLimit = 30.0f;

        public float BreakForce = 20000.0f;
    }
}
