/*
 * Holds one pooled vehicle instantiated through ResourceManager from a link's GameObject, together
 * with that link. Pool matches Parent against the requested link to find reusable items.
 */
using System;
using ParkingMania2.Vehicles;
using ParkingMania2.PrefabManagement;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.Engine
{
    public class PoolItem : Object
    {
        public PoolItem (VehicleResourceLink parent, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            // The instance is created at the requested pose directly under parentTransform.
            _vehicle = ResourceManager.Instance.Instantiate<Vehicle>(
                    parent.gameObject,
                    position,
                    rotation,
                    parentTransform);
            _parent = parent;
        }

        private readonly Vehicle _vehicle;
        private readonly VehicleResourceLink _parent;

        public Vehicle Vehicle
        {
            get { return _vehicle; }
        }

        public VehicleResourceLink Parent
        {
            get { return _parent; }
        }
    }
}
