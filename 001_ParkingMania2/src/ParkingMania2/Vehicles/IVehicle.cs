/*
 * Vehicle contract that controllers drive and navigation reads. Its events report being stuck,
 * collisions, damage, speed, distance and moves. Steer, Accelerate, SetAccelerationAndDestination
 * and Handbrake take input, and cached position, rotation and speed sit beside GetSpeed and
 * GetDirSpeed. It also exposes its physics, effect spawners, sound, types and material, plus
 * Restore, MoveTO and InstallUpgrade.
 */
using ParkingMania2.Geometry.Primitives;
using System;
using UnityEngine;

namespace ParkingMania2.Vehicles
{
    public interface IVehicle
    {
        UnityEngine.Transform Transform { get; }

        event Action Stuck;

        event Action<Collision> CollisionEntered;

        event Action<float> DamageReceived;

        event Action<float> SpeedChanged;

        event Action<Vector3g, float, float> DistanceTravelled;

        /// <summary>
        /// Moved passes the concrete Vehicle class rather than IVehicle, so handlers receive the
        /// class type.
        /// </summary>
        event Action<Vehicle> Moved;

        bool AutoBreaks { get; set; }

        ParkingMania2.Vehicles.VehiclesPhysics.IVehiclePhysics VehiclePhysics { get; }

        AudioClip EngineSoundClip { get; }

        Vector3 CachedPosition { get; }

        Quaternion CachedRotation { get; }

        float CachedDirSpeed { get; }

        VehicleTypeEnum[] VehicleTypes { get; }

        VehicleMaterialProperty VehicleMaterialProperty { get; }

        Vector3 GetSpeed();

        float GetDirSpeed();

        float GetSteer();

        float GetAcceleration();

        void Steer(float steerValue);

        void Accelerate(float accelerateValue);

        void SetAccelerationAndDestination(float acceleration, Vector3 destination);

        void Restore();

        void MoveTO(Vector3 position, Quaternion rotation);

        void InstallUpgrade(ParkingMania2.Vehicles.Upgrades.AbstractUpgrade upgrade);

        ParkingMania2.Engine.Effects.ParticleEffectsSpawner EffectsSpawner { get; }

        ParkingMania2.Engine.Effects.ParticleEffectsVehicleWheelsSpawner EffectsVehicleWheelsSpawner { get; }

        bool Handbrake { get; set; }
    }
}
