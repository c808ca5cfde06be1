using UnityEngine;

namespace ParkingMania2.Engine.Effects
{
    /// <summary>
    /// Particle effects of a vehicle body (collisions, exhaust). DisableEffects stops and clears
    /// every particle system of the vehicle, as when the vehicle goes back to the pool.
    /// </summary>
    public class ParticleEffectsSpawner : MonoBehaviour
    {
        public void DisableEffects()
        {
            foreach (var particles in GetComponentsInChildren<ParticleSystem>(true))
            {
                particles.Stop();
                particles.Clear();
            }
        }
    }
}
