using UnityEngine;

namespace ParkingMania2.Engine.Effects
{
    /// <summary>
    /// Dust and smoke of a vehicle's wheels. DisableEffects stops and clears every particle system
    /// of the vehicle, as when the vehicle goes back to the pool.
    /// </summary>
    public class ParticleEffectsVehicleWheelsSpawner : MonoBehaviour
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
