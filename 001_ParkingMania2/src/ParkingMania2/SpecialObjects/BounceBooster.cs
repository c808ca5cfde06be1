/*
 * Pushes the referenced rigidbody again by each collision's impulse, unless the other object's
 * layer is in the ground-or-default mask.
 */
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
    public class BounceBooster : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody _rigidbody;

        void OnCollisionEnter(Collision collision)
        {
            if ((1 << collision.gameObject.layer & Layers.LayerMaskGroundOrDefault) == 0)
                _rigidbody.AddForce(collision.impulse, ForceMode.Impulse);
        }
    }
}
