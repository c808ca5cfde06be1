/*
 * Lets a PuppetMaster ragdoll character take part as a vehicle by mapping the vehicle physics
 * interface onto the character's controller. Activate and Deactivate switch the animator, the
 * puppet mode and the AI control together with the base Rigidbody state. Steering and acceleration
 * are only stored, and the destination goes to UserControlAIWithMove. Wheel handling becomes a
 * reset of the character's transforms to their parent, and the lowest point becomes the pivot
 * itself.
 */
namespace ParkingMania2.Vehicles.VehiclesPhysics
{
    using RootMotion.Demos;
    using RootMotion.Dynamics;
    using System;
    using UnityEngine;

    [Serializable]
    public class HumanVehiclePhysics : BasicVehiclePhysics
    {
        public UserControlAIWithMove UserControlAIWithMove;
        public PuppetMaster PuppetMaster;
        [SerializeField]
        private Rigidbody _rigidbody;
        private float _steeringAngle;
        private float _acceleration;
        private float _desiredSteer;

        public override void Accelerate(float accelerateValue)
        {
            this._acceleration = accelerateValue;
        }

        /// <summary>
        /// The base call runs first, so the Rigidbody is non-kinematic before the animator, the
        /// active puppet and the AI control are switched on.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            this.PuppetMaster.targetAnimator.enabled = true;
            this.PuppetMaster.mode = PuppetMaster.Mode.Active;
            this.UserControlAIWithMove.enabled = true;
            this.UserControlAIWithMove.CharacterPuppet.enabled = true;
        }

        public override bool AutoBreaks { get; set; }

        public override float BaseMaxSteerAngle
        {
            get
            {
                return 360f;
            }
            set
            {
            }
        }

        /// <summary>
        /// Switches everything off in the reverse order of Activate and makes the Rigidbody
        /// kinematic last.
        /// </summary>
        public override void Deactivate()
        {
            this.UserControlAIWithMove.CharacterPuppet.enabled = false;
            this.PuppetMaster.mode = PuppetMaster.Mode.Kinematic;
            this.UserControlAIWithMove.enabled = false;
            this.PuppetMaster.targetAnimator.enabled = false;
            base.Deactivate();
        }

        public override float GetAcceleration()
        {
            return this._acceleration;
        }

        /// <summary>
        /// Direction and speed come from the Rigidbody's transform rather than the root transform,
        /// because the moving body can be a separate object.
        /// </summary>
        public override Vector3 GetDirection()
        {
            return this._rigidbody.transform.forward;
        }

        public override float GetDirSpeed()
        {
            return Vector3.Dot(this._rigidbody.transform.forward, this.GetSpeed());
        }

        public override Vector3 GetSideDirection()
        {
            return this._rigidbody.transform.right;
        }

        /// <summary>
        /// Undoes the scaling in Steer. For example, Steer(0.25) stores 90 degrees, and this
        /// returns 90 / 360 = 0.25.
        /// </summary>
        public override float GetSteer()
        {
            return (this._steeringAngle / this.BaseMaxSteerAngle);
        }

        public override Vector3 GetSpeed()
        {
            return this._rigidbody.velocity;
        }

        /// <summary>
        /// Tells physics to ignore every pair of active child colliders, so the character's own
        /// parts do not collide; n colliders give n(n-1)/2 pairs, for example 12 give 66. Inactive
        /// children are not included.
        /// </summary>
        public override void InitIgnoreSelfCollisions()
        {
            Collider[] componentsInChildren = base.GetComponentsInChildren<Collider>();
            for (int i = 0; i < (componentsInChildren.Length - 1); i++)
            {
                for (int j = i + 1; j < componentsInChildren.Length; j++)
                {
                    Physics.IgnoreCollision(componentsInChildren[i], componentsInChildren[j]);
                }
            }
        }

        /// <summary>
        /// Ignores shiftValue. It puts the Rigidbody, the puppet and PuppetMaster back at their
        /// parent's origin with no rotation, then asks PuppetMaster to move its ragdoll to the
        /// target.
        /// </summary>
        public override void ResetWheelsPositions(float shiftValue = 0f)
        {
            this.Rigidbody.transform.localPosition = Vector3.zero;
            this.Rigidbody.transform.localRotation = Quaternion.identity;
            this.UserControlAIWithMove.CharacterPuppet.transform.localPosition = Vector3.zero;
            this.UserControlAIWithMove.CharacterPuppet.transform.localRotation = Quaternion.identity;
            this.PuppetMaster.transform.localPosition = Vector3.zero;
            this.PuppetMaster.transform.localRotation = Quaternion.identity;
            this.PuppetMaster.MoveToTarget();
        }

        /// <summary>
        /// Returning the pivot makes the offset in PlaceOnGround zero, so the pivot itself is
        /// placed on the ground hit.
        /// </summary>
        public override Vector3 GetLowestPoint()
        {
            return base.transform.position;
        }

        public override void SetAccelerationAndDestination(float acceleration, Vector3 destination)
        {
            base.SetAccelerationAndDestination(acceleration, destination);
            this.UserControlAIWithMove.SetAccelerationAndStartPosition(acceleration, destination);
        }

        /// <summary>
        /// BaseMaxSteerAngle is fixed at 360, so a steer value of 1 means a full turn.
        /// </summary>
        public override void Steer(float steerValue)
        {
            this._desiredSteer = this._steeringAngle = steerValue * this.BaseMaxSteerAngle;
        }

        /// <summary>
        /// If nothing is assigned in the inspector, the Rigidbody on the same GameObject is looked
        /// up on first access and cached.
        /// </summary>
        public override Rigidbody Rigidbody
        {
            get
            {
                if (this._rigidbody == null)
                {
                    this._rigidbody = base.GetComponent<Rigidbody>();
                }
                return this._rigidbody;
            }
        }

        public override Bounds Bounds
        {
            get
            {
                return this.BodyRenderer.bounds;
            }
        }

        public override float WheelRadius
        {
            get
            {
                return 0f;
            }
        }
    }
}
