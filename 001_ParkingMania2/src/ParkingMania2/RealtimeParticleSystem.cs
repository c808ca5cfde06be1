/*
 * Advances the attached particle system, children included, by unscaled frame time each Update, so
 * it keeps running while Time.timeScale is slowed or zero.
 */
using UnityEngine;

namespace ParkingMania2
{
    [RequireComponent(typeof(ParticleSystem))]
    public class RealtimeParticleSystem: MonoBehaviour
    {
        private ParticleSystem _particleSystem;

        void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        void Update()
        {
            _particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
