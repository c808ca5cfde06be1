/*
 * Unity component that sits on top of a vehicle's physics object and adds per-tick reporting,
 * collision damage, stuck detection, repositioning, cargo handling and visual upgrades. Each
 * FixedUpdate lowers the damage cooldown, then, unless the vehicle is kinematic and not the
 * player's, reports speed, updates the reflection matrix, reports travelled distance, caches the
 * pose and checks whether the car is stuck. Collision callbacks send damage to the player's
 * vehicle when this vehicle is that vehicle or a trailer attached to it, limited by this vehicle's
 * own cooldown. Restore picks a reset pose and hands it to MoveTO, which teleports the body and
 * clears its motion. Upgrades are kept one per type and swap wheels, body parts or the paint
 * material; Awake must run before any install because it creates the upgrade table and records the
 * defaults.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Effects;
using ParkingMania2.Engine;
using ParkingMania2.Engine.Effects;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Navigation;
using ParkingMania2.Vehicles.Upgrades;
using ParkingMania2.Vehicles.VehiclesPhysics;
using SRF;
using UnityEngine;
using UnityEngine.Serialization;

namespace ParkingMania2.Vehicles
{
    public class Vehicle : MonoBehaviour, IVehicle
    {
        /// <summary>
        /// Raised on the player's vehicle with the clamped damage, which is always between 0.01 and
        /// 0.99.
        /// </summary>
        public event Action<float> DamageReceived;
        public event Action<float> SpeedChanged;
        /// <summary>
        /// Arguments are world position, yaw in degrees and distance since the last report.
        /// </summary>
        public event Action<Vector3g, float, float> DistanceTravelled;
        public event Action<Collision> CollisionEntered;
        /// <summary>
        /// When anything subscribes, it replaces the automatic Restore in CheckIfCarStuck and makes
        /// Restore use respawn points or the navigation link instead of the nearest waypoint.
        /// </summary>
        public event Action Stuck;
        public event Action<Vehicle> Moved;
        
        [SerializeField]
        [FormerlySerializedAs("VehicleTypes")]
        protected VehicleTypeEnum[] _vehicleTypes;
        public VehicleTypeEnum[] VehicleTypes { get { return _vehicleTypes; } set { _vehicleTypes = value; } }
        [FormerlySerializedAs("VehicleMaterialProperty")]
        [SerializeField]
        protected VehicleMaterialProperty _vehicleMaterialProperty;
        public VehicleMaterialProperty VehicleMaterialProperty { get { return _vehicleMaterialProperty; } set { _vehicleMaterialProperty = value; } }
        
        /// <summary>
        /// Counts down every physics tick; CanDoDamage only succeeds once it drops below zero, then
        /// refills it to one second.
        /// </summary>
        [NonSerialized]
        public float _damageCooldown = DefaultDamageCooldown;

        public ParticleEffectsSpawner EffectsSpawner { get; private set; }
        public ParticleEffectsVehicleWheelsSpawner EffectsVehicleWheelsSpawner { get; private set; }

        /// <summary>
        /// Anchor position and unscaled time of the last DistanceTravelled report.
        /// </summary>
        protected Vector3 _lastPosition;
        protected float _lastPositionTime;

        #region cached variables
        /// <summary>
        /// Refreshed each non-skipped physics tick and by MoveTO, so readers get the last tick's
        /// pose without querying the rigidbody.
        /// </summary>
        public Vector3 CachedPosition { get; set; }
        public Quaternion CachedRotation { get; set; }
        public float CachedDirSpeed { get; set; }
        #endregion

        protected void FixedUpdate()
        {
            // Inside FixedUpdate Unity returns the fixed step here; the cooldown runs down even
            // for vehicles that leave early below.
            _damageCooldown -= Time.deltaTime;
            // Kinematic vehicles other than the player's stop here, so their cached values and
            // stuck timers are not updated.
            if (VehiclePhysics.Rigidbody.isKinematic &&
                this != WorldContainer.Instance.CurrentPlayerVehicle)
            {
                return;
            }
            float dirSpeed = VehiclePhysics.GetDirSpeed();
            if (SpeedChanged != null)
            {
                SpeedChanged(dirSpeed * 3.6f); //m/s to km/h
            }
            Vector3 localPosition = transform.localPosition;
            // Pitch comes from local z and roll from negative local x, so local (2, 0, 5) gives
            // Euler(5, 0, -2) degrees for the reflection.
            Quaternion localRotation = Quaternion.Euler(localPosition.z, 0, -localPosition.x);
            Matrix4x4 Matrix = new Matrix4x4();
            Matrix.SetTRS(Vector3.zero, localRotation, Vector3.one);
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.ReflectionRotation = Matrix;
            }

            DistanceFromLastPositionUpdate();

            CachedPosition = VehiclePhysics.Rigidbody.position;
            CachedRotation = VehiclePhysics.Rigidbody.rotation;
            CachedDirSpeed = dirSpeed;
            
            CheckIfCarStuck(dirSpeed, VehiclePhysics);
        }

        /// <summary>
        /// Returns the distance from the last reported anchor and reports only when both gates
        /// pass: more than 1 unit moved and more than 1 unscaled second elapsed. Moving 3 units in
        /// 0.5 s reports nothing; at 1.2 s it reports 3 and moves the anchor, so the next distance
        /// is measured from here.
        /// </summary>
        private float DistanceFromLastPositionUpdate()
        {
            Vector3 position = transform.position;
            float angle = transform.rotation.eulerAngles.y;

            float distance = (position - _lastPosition).magnitude;

            // Unscaled time means the time scale does not stretch the one-second gap.
            if (distance > 1 && Time.unscaledTime - _lastPositionTime > 1)
            {
                _lastPositionTime = Time.unscaledTime;
                _lastPosition = position;
                if (DistanceTravelled != null)
                {
                    DistanceTravelled(new Vector3g(position.x, position.y, position.z), angle, distance);
                }
            }

            return distance;
        }

        /// <summary>
        /// Consumes the cooldown: a true result refills it, so this vehicle passes at most one
        /// damage event per second. CheckCollision only calls it for hits of at least 0.01, so
        /// smaller hits leave the cooldown untouched.
        /// </summary>
        public bool CanDoDamage()
        {
            if (_damageCooldown < 0f)
            {
                _damageCooldown = DefaultDamageCooldown;
                return true;
            }
            return false;
        }

        void OnCollisionStay(Collision collision)
        {
            // While in contact, damage is 0.01 only when the player's vehicle has nonzero
            // acceleration input and the contact normal against relative velocity exceeds 0.02;
            // the multiplier is cut to its sign, so any positive material gives 0.01 × 1, which
            // just passes the threshold, and the character layer gives nothing.
            CheckCollision(collision, (collision1, vehicle) => Math.Sign(vehicle.GetAcceleration()) == 0 || Vector3.Dot(collision1.contacts[0].normal, collision1.relativeVelocity) <= 0.02f ? 0 : 0.01f,
                collision1 => Math.Sign(GetDamageMultiplier(collision1)));
        }

        void OnCollisionEnter(Collision collision)
        {
            // Impact damage is scaled by the material multiplier; CollisionEntered is raised
            // afterwards whether or not damage was applied.
            CheckCollision(collision, (collision1, vehicle) => GetDamage(collision1),
                GetDamageMultiplier);
            if (CollisionEntered != null)
            {
                CollisionEntered(collision);
            }
        }

        /// <summary>
        /// Shared path for both collision callbacks: find who takes the damage, skip colliders the
        /// physics lists as ignored, combine damage with the multiplier, clamp, then apply through
        /// the cooldown.
        /// </summary>
        private void CheckCollision(Collision collision, Func<Collision, Vehicle, float> getDamageFunc,
            Func<Collision, float> getDamageMultiplierFunc)
        {
            Vehicle currentDamagesObject = GetCurrentDamagesObject();
            if (currentDamagesObject != null)
            {
                if (VehiclePhysics.IgnoreDamageColliders.Contains(collision.collider))
                {
                    return;
                }
                float damage = getDamageFunc(collision, currentDamagesObject);
                float damageRatio = getDamageMultiplierFunc(collision);
                
                // For example damage 0.4 with multiplier 2 gives 0.8, and damage 1.2 with
                // multiplier 1 is clamped to 0.99.
                float result = Mathf.Clamp(damage*damageRatio, 0, 0.99f);//from 0 to 0.99, but never 1!!!
                if (result >= 0.01f && CanDoDamage())
                {
                    // Uses the unclamped damage, so a hard hit of 1.2 gives a sound ratio of about
                    // 1.21.
                    float soundCarCrashSoundRatio = damage / 0.99f;// play sound depend on damage
                    GameEngine.Instance.SoundManager.PlayCollisionSound(collision.collider.sharedMaterial, soundCarCrashSoundRatio);
                    if (currentDamagesObject.DamageReceived != null)
                    {
                        currentDamagesObject.DamageReceived(result);
                    }
                }
            }
        }

        private static float GetDamage(Collision collision)
        {
            // Only the first contact is used; an approach speed of 15 along the normal gives 0.2,
            // and 75 gives 1.0 before clamping.
            float result = Mathf.Abs(Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity)) / 75f;
            return result;
        }

        /// <summary>
        /// The material table value is overridden by layer: characters take no damage and ragdolls
        /// half.
        /// </summary>
        private static float GetDamageMultiplier(Collision collision)
        {
            float damageMultiplier = GameEngine.Instance.MaterialsDamage.GetDamageMultiplier(collision.collider.sharedMaterial);
            if (collision.gameObject.layer == Layers.LayerCharacter)
            {
                damageMultiplier = 0.0f;
            }
            else if (collision.gameObject.layer == Layers.LayerRagdoll)
            {
                damageMultiplier = 0.5f;
            }
            return damageMultiplier;
        }

        /// <summary>
        /// Returns null outside the game, with no player vehicle, or for any vehicle that is
        /// neither the player's nor a trailer attached to it, so those vehicles send no damage.
        /// </summary>
        private Vehicle GetCurrentDamagesObject()
        {
            if (!GameInfo.IsInGame)
            {
                return null;
            }

            if (WorldContainer.Instance.CurrentPlayerVehicle != null)
            {
                if (this == WorldContainer.Instance.CurrentPlayerVehicle || VehiclePhysics.AttachedAsTrailerTo == WorldContainer.Instance.CurrentPlayerVehicle.VehiclePhysics)
                {
                    return WorldContainer.Instance.CurrentPlayerVehicle;
                }
            }

            return null;
        }

        #region Teleportation and Damage
        /// <summary>
        /// MaxStuckTime is the combined forward and reverse throttle time needed before the car
        /// counts as stuck.
        /// </summary>
        protected const float DefaultDamageCooldown = 1f;
        protected const float MaxStuckTime = 2.0f;//Seconds before the object is repositioned
        protected float _forwardStuckTime;
        protected float _backwardStuckTime;
        protected Vector3 _lastStuckPosition;
        /// <summary>
        /// Timers reset whenever the car moves at least 0.5 units (squared 0.25) from the stuck
        /// anchor or its speed reaches 0.1388889 m/s, which is 0.5 km/h. Stuck needs at least 0.75
        /// s of forward throttle and at least 0.75 s of reverse, totalling 2 s: 1.2 + 0.8 triggers,
        /// 1.5 + 0.5 does not.
        /// </summary>
        private void CheckIfCarStuck(float speed, IVehiclePhysics physics)
        {
            // Falling faster than 30 m/s triggers a reset at once, even when the movement check
            // would otherwise return.
            bool correctPositionInAir = physics.Rigidbody.velocity.y < -30f;

            if ((transform.position - _lastStuckPosition).sqrMagnitude >= 0.25f || Mathf.Abs(speed) >= 0.1388889f)
            {
                _lastStuckPosition = transform.position;
                _forwardStuckTime = 0.0f;
                _backwardStuckTime = 0.0f;
                if (!correctPositionInAir)
                {
                    return;
                }
            }
            // Holds the acceleration input; values between -0.5 and 0.7 grow neither timer.
            float speedDirection = physics.GetAcceleration();
            if (speedDirection > 0.7f)
            {
                _forwardStuckTime += Time.fixedDeltaTime;
            }
            else if (speedDirection < -0.5f)
            {
                _backwardStuckTime += Time.fixedDeltaTime;
            }
            // && binds tighter than ||, so falling alone is enough to trigger.
            if (_forwardStuckTime + _backwardStuckTime >= MaxStuckTime && _forwardStuckTime >= 0.75f &&
                _backwardStuckTime >= 0.75f || correctPositionInAir)
            {
                if (Stuck != null)
                {
                    Stuck();
                }
                else
                {
                    Restore();
                }
            }
        }
        
        /// <summary>
        /// Reads the backing field, not the lazy property, so it relies on VehiclePhysics having
        /// been read already, as Awake does.
        /// </summary>
        public virtual void SetAccelerationAndDestination(float acceleration, Vector3 destination)
        {
            _vehiclePhysics.SetAccelerationAndDestination(acceleration, destination);
        }
        #endregion

        #region Misc methods
        /// <summary>
        /// Clears the cooldown and stuck timers, picks a target pose, adds a one-second blink and
        /// teleports. A tractor then restores its trailer, which takes its pose from the tractor's
        /// new position.
        /// </summary>
        public void Restore()
        {
            _damageCooldown = DefaultDamageCooldown;
            _forwardStuckTime = 0.0f;
            _backwardStuckTime = 0.0f;
            Vector3 nearestPointPosition;
            Quaternion nearestPointRotation;
            // A trailer ignores the pose choice below and takes the attach pose of the vehicle it
            // hangs from.
            if (!_vehiclePhysics.IsAttachedAsTrailer)
            {
                if (Stuck != null && GameEngine.Instance != null)
                {
                    // Respawn closest to position
                    if (GameEngine.Instance.LevelLogic.RespawnPositions != null &&
                        GameEngine.Instance.LevelLogic.RespawnPositions.Length > 0)
                    {
                        // Linear search by squared distance; on a tie the earlier respawn point is
                        // kept.
                        Transform closestTransform = GameEngine.Instance.LevelLogic.RespawnPositions[0];
                        float sqrDistance = (closestTransform.position - transform.position).sqrMagnitude;

                        for (int i = 1; i < GameEngine.Instance.LevelLogic.RespawnPositions.Length; i++)
                        {
                            float newSqrDirstance =
                                (GameEngine.Instance.LevelLogic.RespawnPositions[i].position - transform.position)
                                    .sqrMagnitude;
                            if (sqrDistance > newSqrDirstance)
                            {
                                sqrDistance = newSqrDirstance;
                                closestTransform = GameEngine.Instance.LevelLogic.RespawnPositions[i];
                            }
                        }

                        nearestPointPosition = closestTransform.position;
                        nearestPointRotation = closestTransform.rotation;
                    }
                    else
                    {
                        NavigationSystem navigationSystem = GameEngine.Instance.NavigationSystem as NavigationSystem;
                        // Leaves without moving; the timers are already cleared.
                        if (navigationSystem == null) return;
                        float fullLinkLength = Vector3.Distance(navigationSystem.CurrentPlayerLink.First.Position, navigationSystem.CurrentPlayerLink.Second.Position);
                        float toLinkLength = Vector3.Distance(navigationSystem.CurrentPlayerLink.First.Position, navigationSystem.CurrentPlayerProjection);
                        // Fraction along the link: on a link 10 long with the projection 4 from
                        // First, this gives 0.4; the car is lifted 0.2 and faces along the link's
                        // tangent.
                        float normalPosition = toLinkLength/fullLinkLength;
                        nearestPointPosition = navigationSystem.CurrentPlayerLink.GetPointOnLink(normalPosition) + Vector3.up*0.2f;
                        nearestPointRotation = Quaternion.LookRotation(navigationSystem.CurrentPlayerLink.GetFirstDerivativeOnLink(normalPosition), Vector3.up);    
                    }
                }
                else if (GameEngine.Instance != null)
                {
                    NavigationSystem navigationSystem = GameEngine.Instance.NavigationSystem as NavigationSystem;
                    if (navigationSystem == null) return;
                    // Without Stuck subscribers the car goes to the nearest waypoint, facing the
                    // identity rotation.
                    nearestPointPosition = navigationSystem.GetNearestWaypoint(VehiclePhysics.Rigidbody.position);
                    nearestPointRotation = Quaternion.identity;
                }
                else
                {
                    // Without a game engine the pose recorded in Start is used.
                    nearestPointPosition = _startPosition;
                    nearestPointRotation = _startRotation;
                }
            }
            else
            {
                _vehiclePhysics.GetTrailerAttachedPositionAndRotation(_vehiclePhysics.AttachedAsTrailerTo, true, out nearestPointRotation, out nearestPointPosition);
            }
            BlinkEffect effect = gameObject.AddComponent<BlinkEffect>();
            effect.Length = 1f;
            MoveTO(nearestPointPosition, nearestPointRotation);
            if (VehiclePhysics.IsTractor)
            {
                VehiclePhysics.AttachedTrailer.GameObject.GetComponent<IVehicle>().Restore();
            }
        }

        /// <summary>
        /// Teleports and settles the vehicle: clears the oil modifier, places it on the ground,
        /// moves any cargo along, resets the distance anchor, refreshes the cache, zeroes both
        /// velocities and raises Moved.
        /// </summary>
        public void MoveTO(Vector3 position, Quaternion rotation)
        {
            var physics = VehiclePhysics;
            physics.Rigidbody.gameObject.RemoveComponentIfExists<OilVehicleModifier>();
            transform.position = position;
            transform.rotation = rotation;
            physics.PlaceOnGround();
            var cargoPlatform = GetComponent<CargoPlatform>();
            if (cargoPlatform != null)
                cargoPlatform.UpdateCargoPositions(false);

            // Moving the anchor first makes the distance 0, so the jump is never reported as
            // travel.
            _lastPosition = transform.position;
            DistanceFromLastPositionUpdate();

            CachedPosition = VehiclePhysics.Rigidbody.position;
            CachedRotation = VehiclePhysics.Rigidbody.rotation;

            physics.Rigidbody.velocity = Vector3.zero;
            physics.Rigidbody.angularVelocity = Vector3.zero;
            if (Moved != null)
            {
                Moved(this);
            }
        }

        /// <summary>
        /// Does nothing when the vehicle has no cargo platform.
        /// </summary>
        public void RemoveItem(Cargo cargo)
        {
            CargoPlatform platform = GetComponent<CargoPlatform>();
            if (platform == null)
            {
                return;
            }
            platform.RemoveCargo(cargo, false);
        }

        /// <summary>
        /// Removes every listed cargo, counting removals that return false, then re-adds all with
        /// sound muted except for the last counted ones. With 5 cargoes and 2 failed removals, the
        /// first 3 are added silently and the last 2 with sound.
        /// </summary>
        public void ArrangeItems(List<Cargo> cargoes)
        {
            CargoPlatform platform = GetComponent<CargoPlatform>();
            if (platform == null)
            {
                return;
            }
            platform.IgnorePlaySoundOnAddCargo = true;

            int existedCargoCount = 0;
            for (int counter = 0; counter < cargoes.Count; counter++)
            {
                bool result = platform.RemoveCargo(cargoes[counter], false);
                if (!result)
                {
                    existedCargoCount++;
                }
            }

            for (int counter = 0; counter < cargoes.Count; counter++)
            {
                if (counter >= cargoes.Count - existedCargoCount)
                {
                    platform.IgnorePlaySoundOnAddCargo = false;
                }
                platform.AddPhysicsCargo(cargoes[counter], true, 1f);
            }
            // Restores sound even when every add stayed muted.
            platform.IgnorePlaySoundOnAddCargo = false;
        }

        public void PutItems(CargoPlatform platform)
        {
            CargoPlatform cargoPlatform = GetComponent<CargoPlatform>();
            if (cargoPlatform == null)
            {
                return;
            }
            // A new list is built so the loop below works on a snapshot, not on the platform's own
            // list.
            PutItems(new List<Cargo>(cargoPlatform.CargoList),platform);
        }

        /// <summary>
        /// Does nothing for an empty list or a null platform; every cargo is removed before any is
        /// added to the target.
        /// </summary>
        public void PutItems(List<Cargo> cargoes, CargoPlatform platform)
        {
            if (cargoes.Count == 0 || platform == null)
            {
                return;
            }
            
            for (int counter = 0; counter < cargoes.Count; counter++)
            {
                cargoes[counter].Remove(false);
            }
            for (int counter = 0; counter < cargoes.Count; counter++)
            {
                platform.AddPhysicsCargo(cargoes[counter], true, 1f);
            }
        }

        /// <summary>
        /// Ignored when the vehicle has no material property.
        /// </summary>
        public void SetDirtiness(float dirtiness)
        {
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.Dirtiness = dirtiness;
            }
        }
        #endregion

        #region physics methods

        /// <summary>
        /// Lazily fetches a BasicVehiclePhysics; when none is found the field stays null and the
        /// lookup repeats on the next access. The setter allows other implementations.
        /// </summary>
        public virtual ParkingMania2.Vehicles.VehiclesPhysics.IVehiclePhysics VehiclePhysics
        {
            get
            {
                if (_vehiclePhysics == null)
                {
                    _vehiclePhysics = GetComponent<BasicVehiclePhysics>();
                }
                return _vehiclePhysics;
            }
            set
            {
                _vehiclePhysics = value;
            }
        }
        protected ParkingMania2.Vehicles.VehiclesPhysics.IVehiclePhysics _vehiclePhysics;
        [SerializeField]
        protected AudioClip EngineSound;
        public AudioClip EngineSoundClip
        {
            get { return EngineSound; }
        }

        private Vector3 _startPosition;
        private Quaternion _startRotation;

        /// <summary>
        /// This and the members below forward straight to VehiclePhysics.
        /// </summary>
        public Vector3 GetSpeed()
        {
            return VehiclePhysics.GetSpeed();
        }

        public float GetDirSpeed()
        {
            return VehiclePhysics.GetDirSpeed();
        }
        
        public void Steer(float steerValue)
        {
            VehiclePhysics.Steer(steerValue);
        }

        public void Accelerate(float accelerateValue)
        {
            VehiclePhysics.Accelerate(accelerateValue);
        }

        public float GetSteer()
        {
            return VehiclePhysics.GetSteer();
        }
        public float GetAcceleration()
        {
            return VehiclePhysics.GetAcceleration();
        }

        public virtual Transform Transform
        {
            get { return transform; }
        }

        public bool AutoBreaks
        {
            get { return VehiclePhysics.AutoBreaks; }
            set { VehiclePhysics.AutoBreaks = value; }
        }

        public bool Handbrake
        {
            get { return VehiclePhysics.Handbrake; }
            set { VehiclePhysics.Handbrake = value; }
        }
        #endregion

        #region Upgrades

        public event Action<AbstractUpgrade> UpgradeInstalled;
        public event Action<AbstractUpgrade> UpgradeUninstalled;

        /// <summary>
        /// One upgrade per type: reinstalling the same instance does nothing, and a different one
        /// of the same type is uninstalled first. The upgrade is parented with its local transform
        /// kept; types other than body, wheels or skin are still parented and stored.
        /// </summary>
        public void InstallUpgrade(AbstractUpgrade upgrade)
        {
            AbstractUpgrade installedUpgrade;
            if (_upgrades.TryGetValue(upgrade.Type, out installedUpgrade))
            {
                if (installedUpgrade == upgrade)
                {
                    return;
                }

                if (installedUpgrade != null)
                {
                    UninstallUpgrade(installedUpgrade);
                }
            }

            upgrade.transform.SetParent(transform, false);

            if (upgrade is BodyUpgrade)
            {
                InstallBodyUpgrade(upgrade as BodyUpgrade);
            }
            else if (upgrade is WheelsUpgrade)
            {
                InstallWheelsUpgrade(upgrade as WheelsUpgrade);
            }
            else if (upgrade is SkinUpgrade)
            {
                InstallSkinUpgrade(upgrade as SkinUpgrade);
            }

            upgrade.UpgradeDestroyed += OnUpgradeDestroyed;
            // Needs Awake to have created the table.
            _upgrades[upgrade.Type] = upgrade;
            if (UpgradeInstalled != null)
            {
                UpgradeInstalled(upgrade);
            }
        }

        /// <summary>
        /// Upgrades not in the table are ignored; the slot is set to null rather than removed,
        /// which is why other code checks for null values.
        /// </summary>
        public void UninstallUpgrade(AbstractUpgrade upgrade)
        {
            if (!_upgrades.ContainsValue(upgrade))
            {
                return;
            }
            // Unity's overloaded null check skips reparenting when the upgrade's object is already
            // destroyed.
            if (upgrade.transform != null)
            {
                upgrade.transform.SetParent(null, false);
            }
            
            if (upgrade is BodyUpgrade)
            {
                UninstallBodyUpgrade(upgrade as BodyUpgrade);
            }
            else if (upgrade is WheelsUpgrade)
            {
                UninstallWheelsUpgrade(upgrade as WheelsUpgrade);
            }
            else if (upgrade is SkinUpgrade)
            {
                UninstallSkinUpgrade(upgrade as SkinUpgrade);
            }

            upgrade.UpgradeDestroyed -= OnUpgradeDestroyed;
            _upgrades[upgrade.Type] = null;
            if (UpgradeUninstalled != null)
            {
                UpgradeUninstalled(upgrade);
            }
        }

        /// <summary>
        /// Hides the default wheels, points the physics at the upgrade's wheels, initialises them
        /// only when CreateWheels reports it made them, and registers their renderers for material
        /// updates.
        /// </summary>
        protected virtual void InstallWheelsUpgrade(WheelsUpgrade wheelsUpgrade)
        {
            bool wheelsCreatedByUpgrade = wheelsUpgrade.CreateWheels();

            _defaultWheelsRoot.SetActive(false);
            VehiclePhysics.WheelsRoot = wheelsUpgrade.WheelsRoot;
            VehiclePhysics.Wheels = wheelsUpgrade.Wheels;
            if (wheelsCreatedByUpgrade)
            {
                VehiclePhysics.InitWheels();
            }
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.AddRenderersInTransform(VehiclePhysics.WheelsRoot.transform);
            }
        }

        /// <summary>
        /// Renderers are unregistered while WheelsRoot still points at the upgrade, before the
        /// wheels are destroyed; the defaults recorded in Awake are then restored.
        /// </summary>
        protected virtual void UninstallWheelsUpgrade(WheelsUpgrade wheelsUpgrade)
        {
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.RemoveRenderersInTransform(VehiclePhysics.WheelsRoot.transform);
            }
            wheelsUpgrade.DestroyWheels();

            VehiclePhysics.WheelsRoot = _defaultWheelsRoot;
            VehiclePhysics.Wheels = _defaultWheels;
            _defaultWheelsRoot.SetActive(true);
        }

        /// <summary>
        /// Hides only the first default part whose type matches, then registers the upgrade's
        /// renderers.
        /// </summary>
        protected virtual void InstallBodyUpgrade(BodyUpgrade bodyUpgrade)
        {
            for (int counter = 0; counter < VehiclePhysics.DefaultUpgrades.Length; counter++)
            {
                var upgrade = VehiclePhysics.DefaultUpgrades[counter];
                if (upgrade.UpgradeType == bodyUpgrade.Type)
                {
                    upgrade.Upgrade.SetActive(false);
                    break;
                }
            }
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.AddRenderersInTransform(bodyUpgrade.transform);
            }
        }

        protected virtual void UninstallBodyUpgrade(BodyUpgrade bodyUpgrade)
        {
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.RemoveRenderersInTransform(bodyUpgrade.transform);
            }
            for (int counter = 0; counter < VehiclePhysics.DefaultUpgrades.Length; counter++)
            {
                var upgrade = VehiclePhysics.DefaultUpgrades[counter];
                if (upgrade.UpgradeType == bodyUpgrade.Type)
                {
                    upgrade.Upgrade.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Swaps only renderers that still use the default material. When the second-colour array
        /// has no entry for the selected index, for example index 2 with length 2, transparent
        /// white is used.
        /// </summary>
        protected virtual void InstallSkinUpgrade(SkinUpgrade skinUpgrade)
        {
            skinUpgrade.CreateMaterial(_defaultMaterial);
            for (int counter = 0; counter < VehicleMaterialProperty.Renderers.Count; counter++)
            {
                var upgrade = VehicleMaterialProperty.Renderers[counter];
                if (upgrade.sharedMaterial != _defaultMaterial)
                {
                    continue;
                }
                upgrade.sharedMaterial = skinUpgrade.UpgradeMaterial;
            }
            VehicleMaterialProperty.Color = skinUpgrade.Colors[skinUpgrade.SelectedColor];
            VehicleMaterialProperty.SecondColor = skinUpgrade.SecondColor.Length <= skinUpgrade.SelectedColor ? new Color(1, 1, 1, 0) : skinUpgrade.SecondColor[skinUpgrade.SelectedColor];
            skinUpgrade.SelectedColorChanged += OnSkinUpgradeSelectedColorChanged;
        }

        /// <summary>
        /// Unsubscribes first, puts the default material back on renderers using the skin material,
        /// resets both colours, and destroys the skin material only after no renderer uses it.
        /// </summary>
        protected virtual void UninstallSkinUpgrade(SkinUpgrade skinUpgrade)
        {
            skinUpgrade.SelectedColorChanged -= OnSkinUpgradeSelectedColorChanged;
            for (int counter = 0; counter < VehicleMaterialProperty.Renderers.Count; counter++)
            {
                var upgrade = VehicleMaterialProperty.Renderers[counter];
                if (upgrade.sharedMaterial != skinUpgrade.UpgradeMaterial)
                {
                    continue;
                }
                upgrade.sharedMaterial = _defaultMaterial;
            }
            VehicleMaterialProperty.Color = new Color(1, 1, 1, 0);
            VehicleMaterialProperty.SecondColor = new Color(1, 1, 1, 0);
            skinUpgrade.DestroyMaterial();
        }

        protected virtual void OnUpgradeDestroyed(AbstractUpgrade upgrade)
        {
            UninstallUpgrade(upgrade);
        }

        /// <summary>
        /// Reads SelectedColor from the upgrade, not the argument; when the second colour is out of
        /// range the previous one is kept.
        /// </summary>
        protected virtual void OnSkinUpgradeSelectedColorChanged(SkinUpgrade skinUpgrade, int selectedColor)
        {
            VehicleMaterialProperty.Color = skinUpgrade.Colors[skinUpgrade.SelectedColor];
            if (skinUpgrade.SecondColor.Length > skinUpgrade.SelectedColor)
            {
                VehicleMaterialProperty.SecondColor = skinUpgrade.SecondColor[skinUpgrade.SelectedColor];
            }
        }
        
        /// <summary>
        /// Keyed by upgrade type; uninstalled types keep a null value.
        /// </summary>
        protected Dictionary<UpgradeType, AbstractUpgrade> _upgrades;

        /// <summary>
        /// Records the default wheels, wheel root and body material before any upgrade can replace
        /// them.
        /// </summary>
        private void Awake()
        {
            EffectsSpawner = GetComponent<ParkingMania2.Engine.Effects.ParticleEffectsSpawner>();
            EffectsVehicleWheelsSpawner = GetComponent<ParkingMania2.Engine.Effects.ParticleEffectsVehicleWheelsSpawner>();
            _upgrades = new Dictionary<UpgradeType, AbstractUpgrade>();
            _defaultWheelsRoot = VehiclePhysics.WheelsRoot;
            _defaultWheels = VehiclePhysics.Wheels;
            _defaultMaterial = VehiclePhysics.BodyRenderer.sharedMaterial;
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.RendererAdded += OnRendererAdded;
            }
        }

        /// <summary>
        /// Start pose used by Restore when no game engine exists.
        /// </summary>
        private void Start()
        {
            _startPosition = VehiclePhysics.Rigidbody.position;
            _startRotation = VehiclePhysics.Rigidbody.rotation;
        }

        /// <summary>
        /// Detaches event handlers from the material property and from each installed upgrade,
        /// skipping null slots, without uninstalling anything.
        /// </summary>
        void OnDestroy()
        {
            if (VehicleMaterialProperty != null)
            {
                VehicleMaterialProperty.RendererAdded -= OnRendererAdded;
            }
            foreach (AbstractUpgrade upgrade in _upgrades.Values)
            {
                if (upgrade == null)
                {
                    continue;
                }
                upgrade.UpgradeDestroyed -= OnUpgradeDestroyed;
                var skinUpgrade = upgrade as SkinUpgrade;
                if (skinUpgrade != null)
                {
                    skinUpgrade.SelectedColorChanged -= OnSkinUpgradeSelectedColorChanged;
                }
            }
        }

        /// <summary>
        /// A renderer added with the default material takes whatever the body renderer currently
        /// uses, so later parts follow the body's material, such as an installed skin.
        /// </summary>
        protected virtual void OnRendererAdded(Renderer newRenderer)
        {
            if (newRenderer.sharedMaterial == _defaultMaterial)
            {
                newRenderer.sharedMaterial = VehiclePhysics.BodyRenderer.sharedMaterial;
            }
        }
        
        /// <summary>
        /// Defaults captured in Awake and restored when wheels or skin upgrades are removed.
        /// </summary>
        protected GameObject _defaultWheelsRoot;
        protected BasicVehiclePhysics.Wheel[] _defaultWheels;
        protected Material _defaultMaterial;
        #endregion
    }
}
