/*
 * Pushes rigidbodies along the booster's facing once they have stayed inside its trigger for
 * _startTime seconds, repeating every _coolDown seconds while they remain. OnTriggerStay collects
 * each distinct body, only the player's vehicle when _playerOnly is set. Unity calls trigger
 * callbacks after the physics step that follows FixedUpdate, so the next FixedUpdate applies the
 * push to that list and then empties it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
    public class BoosterTrigger : MonoBehaviour
    {
        [SerializeField]
        private float _startTime;
        [SerializeField]
        private float _coolDown;
        [SerializeField]
        private bool _useBoosterPosition;
        
        private float _currentStartTime;
        private float _currentCoolDown;
        private Rigidbody _playerBody;

        [SerializeField]
        private float Acceleration = 10.0f;
        [SerializeField]
        private bool _playerOnly = true;

        private readonly List<Rigidbody> _bodies = new List<Rigidbody>();

        private void FixedUpdate()
        {
            // Refreshed every step so the player filter follows the current vehicle.
            var vehicle = Economy.Visualization.WorldContainer.Instance.CurrentPlayerVehicle;
            if (vehicle != null)
            {
                _playerBody = vehicle.VehiclePhysics.Rigidbody;
            }

            //Cooldown
            _currentCoolDown -= Time.fixedDeltaTime;

            //Wait
            if (_bodies.Count > 0)
            {
                // Grows only over consecutive steps with a body present, since an empty step
                // resets it; with _startTime 0.5 and a 0.02 s step, about 25 steps pass before the
                // first push.
                _currentStartTime += Time.fixedDeltaTime;

                if (_currentStartTime >= _startTime && _currentCoolDown <= 0.0f)
                {
                    // Start
                    _currentCoolDown = _coolDown;

                    for (int i = 0; i < _bodies.Count; ++i)
                    {
                        if (_useBoosterPosition)
                        {
                            // Force is mass times Acceleration, so every body gets the same
                            // acceleration whatever its mass; applying it at the booster's
                            // position can also add torque.
                            _bodies[i].AddForceAtPosition(Acceleration * _bodies[i].mass * transform.forward, transform.position);
                        }
                        else
                        {
                            _bodies[i].AddForce(Acceleration * _bodies[i].mass * transform.forward);
                        }
                    }
                }
            }
            else
            {
                _currentStartTime = 0.0f;
            }

            _bodies.Clear();
        }

        private void OnDrawGizmos()
        {
            Color curColor = Gizmos.color;
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, 1.0f);
            Gizmos.DrawLine(transform.position, transform.position + transform.forward * (Acceleration + 1.0f));
            Gizmos.color = curColor;
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.attachedRigidbody != null && !_bodies.Contains(other.attachedRigidbody))
            {
                if (_playerOnly == false || _playerBody == other.attachedRigidbody)
                {
                    _bodies.Add(other.attachedRigidbody);
                }
            }
        }
    }   
}
