/*
 * Physics contract behind a vehicle. Steer, Accelerate and SetAccelerationAndDestination drive a
 * body that exposes its Rigidbody, with settable mass, top speed, engine power and steer angle.
 * The contract also covers tractor, trailer and container coupling through attach points, with
 * events on attach, detach and joint break. It adds wheel setup, ground placement and size data,
 * including LengthWithTrailers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.Vehicles.VehiclesPhysics
{
    public interface IVehiclePhysics
    {
        event Action<IVehiclePhysics> TrailerAttached;

        event Action<IVehiclePhysics> TrailerDetached;

        /// <summary>
        /// JointBroken hands its handlers two IVehiclePhysics instances, unlike the one-argument
        /// attach and detach events.
        /// </summary>
        event Action<IVehiclePhysics, IVehiclePhysics> JointBroken;

        float Mass { get; set; }

        float MaxSpeed { get; set; }

        float EnginePower { get; set; }

        float BaseMaxSteerAngle { get; set; }

        Rigidbody Rigidbody { get; }

        GameObject GameObject { get; }

        bool IsDestroyed { get; }

        Bounds LocalBounds { get; }

        float Length { get; }

        float Width { get; }

        float Height { get; }

        float LengthWithTrailers { get; }

        void Steer(float steerValue);

        void Accelerate(float accelerateValue);

        float GetSteer();

        float GetAcceleration();

        bool AutoBreaks { get; set; }

        void SetAccelerationAndDestination(float acceleration, Vector3 destination);

        void Activate();

        void Deactivate();

        Vector3 GetDirection();

        float GetDirSpeed();

        Vector3 GetSpeed();

        bool Enabled { get; set; }

        void DetachFromTractor();

        /// <summary>
        /// keepRotation and breakable default to false, so a call that passes only the tractor uses
        /// false for both.
        /// </summary>
        void AttachToTractor(IVehiclePhysics tractor, bool keepRotation = false, bool breakable = false);

        /// <summary>
        /// Returns, through out parameters, the rotation and position for attaching to the given
        /// tractor, taking the same keepRotation flag as AttachToTractor.
        /// </summary>
        void GetTrailerAttachedPositionAndRotation(IVehiclePhysics tractor, bool keepRotation, out Quaternion rotation, out Vector3 position);

        bool IsAttachedAsTrailer { get; }

        IVehiclePhysics AttachedAsTrailerTo { get; set; }

        bool IsTractor { get; }

        IVehiclePhysics AttachedTrailer { get; set; }

        IVehiclePhysics AttachedContainer { get; set; }

        Transform Transform { get; }

        Transform AttachPoint { get; set; }

        Transform AttachTrailerPoint { get; set; }

        Transform AttachContainerPoint { get; set; }

        float WheelRadius { get; }

        GameObject WheelsRoot { get; set; }

        BasicVehiclePhysics.Wheel[] Wheels { get; set; }

        Renderer BodyRenderer { get; set; }

        void InitWheels();

        void ResetWheelsPositions(float shiftValue = 0f);

        void PlaceOnGround();

        Vector3 GetLowestPoint();

        BasicVehiclePhysics.DefaultBodyUpgrade[] DefaultUpgrades { get; set; }

        Collider[] BodyColliders { get; set; }

        /// <summary>
        /// IgnoreDamageColliders is a HashSet, so each collider appears at most once and membership
        /// checks are constant-time on average.
        /// </summary>
        HashSet<Collider> IgnoreDamageColliders { get; }

        Bounds Bounds { get; }

        bool Handbrake { get; set; }
    }
}
