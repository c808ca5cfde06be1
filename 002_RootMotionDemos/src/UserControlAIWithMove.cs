/*
 * Steers a third-person character toward a target point on flat ground, writing `state.move` and
 * `state.jump` each frame. `Update` computes the steering, then `ProcessGround` probes the ground
 * ahead for steps, and `ProcessColliders` probes for obstacles. When either finds the way blocked,
 * the character stops and idles for a random delay. It then picks a new random target around the
 * start position, and the search area grows with each block. The two probes share one hit buffer,
 * so the ground hits are read before the obstacle cast overwrites them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.Demos
{
    public class UserControlAIWithMove : UserControlThirdPerson
    {
        public CharacterPuppet CharacterPuppet;

        /// <summary>
        /// Near the target, the character stops instead of turning around when the target lies 40
        /// to 179 degrees off its facing.
        /// </summary>
        public float stoppingDistance = 0.1f;

        public float stoppingThreshold = 0.3f;

        private int LayerCharacter;
        private int LayerRagdoll;
        /// <summary>
        /// Half-width of the square wander area around `_startPosition`. It grows by 0.5 per block
        /// and returns to zero on arrival or reset. While it is zero, `Update` limits speed by
        /// `_acceleration`.
        /// </summary>
        private float randomMax;
        private float _acceleration = 1f;

        /// <summary>
        /// Time until which `Update` leaves `state.move` unchanged, so a blocked character stays
        /// still.
        /// </summary>
        private float _idleToTime;

        private readonly HashSet<Collider> _colliders = new HashSet<Collider>();
        private Vector3 _movementTargetPosition = Vector3.zero;
        private Vector3 _startPosition = Vector3.zero;
        private readonly System.Random _random = new System.Random((int)(DateTime.UtcNow.Ticks%int.MaxValue));
        private readonly RaycastHit[] _result = new RaycastHit[20];

        protected virtual void Awake()
        {
            LayerCharacter = LayerMask.NameToLayer("Character");
            LayerRagdoll = LayerMask.NameToLayer("Ragdoll");
        }

        protected virtual void OnEnable()
        {
            // Until `SetAccelerationAndStartPosition` moves the target, the character stands where
            // it was enabled.
            _startPosition = _movementTargetPosition = transform.position;
            randomMax = 0f;
            state.move = Vector3.zero;
            state.jump = false;
            _idleToTime = 0f;
        }

        // Run the controls
        protected override void Update()
        {
            float speedScaler = walkByDefault ? 0.5f : 1f;

            Vector3 vecositys = _movementTargetPosition - transform.position;
            vecositys.y = 0f;
            float idirlength = vecositys.magnitude;
            // The ground and obstacle probes below still run while idling.
            if (_idleToTime < Time.time)
            {
                if (idirlength > 0.01f)
                {
                    float i =
                        Vector3.Angle(
                            vecositys,
                            new Vector3(transform.forward.x, 0, transform.forward.z));
                    // The speed factor falls off with the turn angle and is squared. For example,
                    // at 90 degrees r is 0.5, so the move is scaled by 0.25. Dividing by the
                    // distance keeps only the direction, so the length is speed times r squared.
                    float r = Mathf.Max(0.1f, (180 - i) / 180f);

                    if (idirlength < stoppingDistance && i > 40f && i < 179f)
                    {
                        randomMax = 0f;
                        state.move = Vector3.zero;
                    }
                    else
                        state.move = vecositys *
                                     (Math.Abs(randomMax) < 0.0001f ? Mathf.Clamp(_acceleration, 0f, speedScaler) : speedScaler) *
                                     r *
                                     r /
                                     idirlength;
                }
                else
                {
                    randomMax = 0f;
                    state.move = Vector3.zero;
                }
            }


            // `ProcessGround` runs first because its returned height decides whether the obstacle
            // cast runs and how it tilts.
            float deltaY = ProcessGround();
            ProcessColliders(deltaY);
        }

        private void ProcessColliders(float deltaY)
        {
            // Steps above 0.6 have already been handled as walls by `ProcessGround`.
            if (deltaY > 0.6f)
                return;

            Vector3 curpos = transform.position;
            float radius = 0.4f;
            Vector3 dir = _movementTargetPosition - curpos;
            dir.y = 0f;
            // The capsule spans 0.801 to 1.41 above the feet and is shifted up to 0.8 toward the
            // target. It is cast at most 0.01, so it acts as an overlap test ahead of the
            // character.
            Vector3 offsetClamp = Vector3.ClampMagnitude(dir, radius * 2f);
            int nCollider = 0;
            if ((nCollider =
                    Physics.CapsuleCastNonAlloc(
                        new Vector3(0f,
                            0.401f + radius,
                            0f) + offsetClamp+curpos,
                        new Vector3(0f,
                            1.81f - radius,
                            0f) + offsetClamp + curpos,
                        radius,
                        (dir + Vector3.up * deltaY).normalized,
                        _result,
                        Mathf.Min(0.01f, (dir + Vector3.up * deltaY).magnitude - radius*2f),
                        255, QueryTriggerInteraction.Ignore)) > 0)
            {
                if (_idleToTime < Time.time)
                {
                    // The idle delay is 0.5 to 0.999 seconds. An idle already running is not
                    // extended.
                    _idleToTime = Time.time + _random.Next(500, 1000)/1000f;
                }

                state.jump = false;
                
                // Widening the wander area before picking again makes repeated blocks search
                // farther from the start.
                randomMax += 0.5f;
                _movementTargetPosition = curpos;
                state.move = Vector3.zero;
                
                IdleAndFindNewTarget();
            }
        }

        private float ProcessGround()
        {

            Vector3 curpos = transform.position;
            float height = 0f;
            int nCollider = 0;
            float radius = 0.2f + 0.06f;
            Vector3 dir = _movementTargetPosition - curpos;
            dir.y = 0f;
            // The offset is clamped with 0.26, while the sphere itself uses radius 0.25.
            Vector3 offsetClamp = Vector3.ClampMagnitude(dir, radius);
            radius = 0.2f + 0.05f;
            Vector3 downDir = Vector3.down;
            // The sphere starts 1.81 above the feet and is cast down the same distance, so any hit
            // lies between head and feet height.
            Vector3 heightOffset = -downDir*1f*1.81f;

            if ((nCollider =
                    Physics.SphereCastNonAlloc(
                        curpos + heightOffset + offsetClamp,
                        radius,
                        downDir,
                        _result,
                        heightOffset.magnitude,
                        ~((1 << LayerCharacter) | (1 << LayerRagdoll)),
                        QueryTriggerInteraction.Ignore)) > 0)
            {

                // The closest hit is the highest surface. Its height relative to the feet becomes
                // the step height.
                RaycastHit curMinDistanceHit = _result[0];
                for (int i = 1; i < nCollider; i++)
                {
                    if (curMinDistanceHit.distance > _result[i].distance)
                    {
                        curMinDistanceHit = _result[i];
                    }
                }

                height = (curMinDistanceHit.point - curpos).y;
            }
            else
            {
                height = 0f;
            }

            // Steps taller than 0.6 count as walls. A step between 0.1 and 0.6 triggers a jump
            // whose power scales with the height, for example 0.4 gives 15 × 0.4 = 6.
            if (height > 0.6)
            {
                state.jump = false;
                randomMax += 0.5f;
                _movementTargetPosition = curpos;
                state.move = Vector3.zero;
                if (_idleToTime < Time.time)
                {
                    // The upper bound grows with the whole part of `randomMax`, so longer idles
                    // become possible after several blocks.
                    _idleToTime = Time.time + _random.Next(500, 1000 + (int)randomMax) / 1000f;
                }
                IdleAndFindNewTarget();
            }
            else if (height > 0.1f)
            {
                state.jump = true;
                CharacterPuppet.jumpPower = height*15f;
            }
            else
            {
                state.jump = false;
            }
            return height;
        }

        public void SetAccelerationAndStartPosition(float acceleration, Vector3 start)
        {
            _acceleration = acceleration;
            // The start and target are reset only if the start moved more than 0.01, or if no
            // wander is in progress. Repeated calls with the same start therefore do not cancel a
            // search after a block.
            if ((_startPosition - start).sqrMagnitude > 0.0001  || Math.Abs(randomMax) < 0.00001f)
            {
                randomMax = 0f;
                _movementTargetPosition = _startPosition = start;
            }
        }


        private void IdleAndFindNewTarget()
        {
            // Each axis gets a value in [-randomMax, randomMax) in steps of 0.01. For example,
            // randomMax 1.5 gives -1.5 to 1.49. When `randomMax` is zero, the target is the start
            // itself.
            Vector3 offset = new Vector3(_random.Next(-(int)(randomMax*100), (int)(randomMax*100))/100f, 0f,
                _random.Next(-(int)(randomMax * 100), (int)(randomMax * 100)) / 100f);
            _movementTargetPosition = _startPosition + offset;
        }
    }
}
