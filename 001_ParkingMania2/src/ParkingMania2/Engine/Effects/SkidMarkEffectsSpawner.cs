using UnityEngine;

namespace ParkingMania2.Engine.Effects
{
    /// <summary>
    /// Leaves the skid marks of a vehicle's wheels. A set OverrideMaterial replaces the vehicle's
    /// own skid material (an oil slick); null gives it back.
    /// </summary>
    public class SkidMarkEffectsSpawner : MonoBehaviour
    {
        public SkidEffectMaterial OverrideMaterial { get; set; }
    }
}
