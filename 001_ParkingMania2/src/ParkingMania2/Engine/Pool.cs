/*
 * Pools vehicles by their VehicleResourceLink. Activate reuses a pooled vehicle of the same link
 * that is not active, or creates a new PoolItem while the pool holds fewer than
 * MaxNumberOfObjectToCreate items across all links. DeActivate marks a vehicle free by its
 * transform. Freed vehicles keep their GameObject and are dropped far below the map instead of
 * being disabled. Items leave the list only through Clear.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Vehicles;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.Engine
{
    public class Pool : MonoBehaviour
    {
        /// <summary>
        /// The cap is shared by all links together. The pool stops creating at exactly this count.
        /// </summary>
        public Int32 MaxNumberOfObjectToCreate = 50;
        private readonly List<PoolItem> _poolObject = new List<PoolItem>();
        private readonly HashSet<Transform> _activeVehicles = new HashSet<Transform>();
        
        private void Update()
        {
        }

        public Vehicle Activate(VehicleResourceLink parent, Vector3 position, Quaternion rotation, Transform parentTransform, out Boolean isInstantiated)
        {
            isInstantiated = false;
            int i;
            for (i = 0; i < _poolObject.Count; i++)
            {
                // Takes the first free item with the same link. Items stay in the list while
                // deactivated.
                if (_poolObject[i].Parent == parent && !_activeVehicles.Contains(_poolObject[i].Vehicle.transform))
                {
                    _activeVehicles.Add(_poolObject[i].Vehicle.transform);
                    // Reparents before moving, so the requested pose is applied under the new
                    // parent.
                    _poolObject[i].Vehicle.transform.parent = parentTransform;
                    _poolObject[i].Vehicle.MoveTO(position, rotation);
                    _poolObject[i].Vehicle.VehiclePhysics.Activate();
                    return _poolObject[i].Vehicle;
                }
            }

            if (_poolObject.Count == MaxNumberOfObjectToCreate)
            {
                // At the cap, a link with no free item gets null and isInstantiated stays
                // false.
                return null;
            }

            var item = new PoolItem(parent, position, rotation, parentTransform);
            _poolObject.Add(item);
            _activeVehicles.Add(item.Vehicle.transform);
            isInstantiated = true;
            // New instances are switched on explicitly before being placed and given physics.
            item.Vehicle.gameObject.SetActive(true);
            item.Vehicle.MoveTO(position, rotation);
            item.Vehicle.VehiclePhysics.Activate();
            return item.Vehicle;
        }

        /// <summary>
        /// Effects and physics are switched off and the transform is freed for reuse. A vehicle not
        /// in the pool leaves the active set unchanged.
        /// </summary>
        public void DeActivate(IVehicle vehicle)
        {

            if (vehicle.EffectsSpawner != null)
            {
                vehicle.EffectsSpawner.DisableEffects();
            }
            if (vehicle.EffectsVehicleWheelsSpawner != null)
            {
                vehicle.EffectsVehicleWheelsSpawner.DisableEffects();
            }
            vehicle.VehiclePhysics.Deactivate();
            _activeVehicles.Remove(vehicle.Transform);
            // Keeps x and z and sets y to -10000, so the vehicle is out of the playable area while
            // still active.
            vehicle.Transform.position = new Vector3(vehicle.Transform.position.x, -10000f, vehicle.Transform.position.z);
        }

        /// <summary>
        /// Only references are dropped. The vehicle GameObjects are not destroyed here.
        /// </summary>
        public void Clear()
        {
            _poolObject.Clear();
            _activeVehicles.Clear();
        }
    }
}
