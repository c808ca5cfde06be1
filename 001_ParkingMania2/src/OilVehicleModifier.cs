/*
 * Temporarily changes the grip and skid-mark material of the vehicle it is attached to, then puts
 * them back. Init finds the vehicle physics and skid spawner on the same object, saves the current
 * friction values and applies the new ones. Update counts LifeTime down each frame and removes
 * this component at zero, and OnDestroy then runs Deinit, which writes the saved values back and
 * clears the material override.
 */
using ParkingMania2.Engine.Effects;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

public class OilVehicleModifier : MonoBehaviour 
{
    private WheelVehiclePhysicsWP7 _vehicle;
    private SkidMarkEffectsSpawner _effectsSpawner;
    private SkidEffectMaterial _skidMat;
    private float _oldMaxFriction;
    private float _oldFrictionMul;

    public float LifeTime;

    /// <summary>
    /// Reads 0 and ignores writes when no vehicle physics was found.
    /// </summary>
    public float MaxFriction
    {
        get {
            if (_vehicle != null)
            {
                return _vehicle.MaxFriction;
            }
                
            return 0.0f;
        }
        set {
            if (_vehicle != null)
            {
                _vehicle.MaxFriction = value;
            }
        }
    }

    public float FrictionMul
    {
        get
        {
            if (_vehicle != null)
            {
                return _vehicle.FrictionMul;
            }

            return 0.0f;
        }
        set
        {
            if (_vehicle != null)
            {
                _vehicle.FrictionMul = value;
            }
        }
    }

    public Material SkidMaterial
    {
        get
        {
            if (_skidMat != null)
            {
                return _skidMat.SkidMaterial;
            }

            return null;
        }
        set
        {
            if (_effectsSpawner != null)
            {
                // An unchanged material keeps the current override object instead of building a
                // new one; without a skid spawner the setter does nothing.
                if (_skidMat != null && _skidMat.SkidMaterial == value)
                {
                    return;
                }

                _skidMat = new SkidEffectMaterial();
                _skidMat.DriftOnly = false;
                _skidMat.SkidMaterial = value;
                _effectsSpawner.OverrideMaterial = _skidMat;
            }
        }
    }

    public void Init(Material skidMat, float maxFriction, float frictionMultiplier, float time)
    {
        LifeTime = time;

        _vehicle = this.gameObject.GetComponent<WheelVehiclePhysicsWP7>();
        _effectsSpawner = this.gameObject.GetComponent<SkidMarkEffectsSpawner>();

        // Modify values
        if (_vehicle != null)
        {
            // Saved before the setters below run, so later raises by other code do not change what
            // Deinit restores.
            _oldMaxFriction = _vehicle.MaxFriction;
            _oldFrictionMul = _vehicle.FrictionMul;

            MaxFriction = maxFriction;
            FrictionMul = frictionMultiplier;
        }

        SkidMaterial = skidMat;
    }

    public void Deinit()
    {
        // Restore values
        if (_vehicle != null)
        {
            _vehicle.MaxFriction = _oldMaxFriction;
            _vehicle.FrictionMul = _oldFrictionMul;
            _vehicle = null;
        }

        if (_effectsSpawner != null)
        {
            _effectsSpawner.OverrideMaterial = null;
            _effectsSpawner = null;
        }
    }

    void OnDestroy()
    {
        Deinit();
    }

    void Update()
    {
        // With LifeTime 10 the component is removed about ten seconds after its last refresh,
        // which restores the vehicle through OnDestroy.
        LifeTime -= Time.deltaTime;

        if (LifeTime <= 0.0f)
        {
            Destroy(this);
        }
    }
}
