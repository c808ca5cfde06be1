using UnityEngine;
using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.SpecialObjects
{
    /// <summary>
    /// Stays kinematic until a contact is strong enough, then becomes a free rigidbody. It breaks
    /// only once.
    /// </summary>
    public class BreakableRigidbody : MonoBehaviour
    {
        private Rigidbody _rigidbody;

        private bool _broken;
        [SerializeField]
        private float _breakForceMultiplier = 1.0f;
        [SerializeField]
        private float mass = 1000.0f;

        void Awake()
        {
            // Create rigidbody if:
            //1)There is no prefab reference
            //2)This is part of some prefab and this prefab requires collider
            var prefabRef = GetComponentInParent<PrefabReference>();
            // Without a rigidbody, _broken is set so Break always returns early.
            if (prefabRef == null || prefabRef.IncludeColliders)
            {
                _rigidbody = UGUITools.GetOrCreateComponent<Rigidbody>(gameObject);
                _rigidbody.mass = mass;
                _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                _rigidbody.angularDrag = 5.0f;
            
                _rigidbody.isKinematic = true;
                _broken = false;
            }
            else
            {
                // this is part of some prefab and this prefab doesn't requires colliders
                _broken = true;
            }
        }

        void Start()
        {
            // Kinematic is applied again so the body starts out fixed even if it was changed after
            // Awake.
            if (_rigidbody != null)
                _rigidbody.isKinematic = true;
        }

        void OnCollisionStay(Collision collision)
        {
            Break(collision);
        }

        void OnCollisionEnter(Collision collision)
        {
            Break(collision);
        }

        void Break(Collision collision)
        {
            if (_broken)
                return;

            if(_rigidbody == null)
                return;

            // The threshold scales with mass. With mass 1000, multiplier 1 and a 0.02 s step, the
            // collision impulse must reach 20 to break.
            float impulse = collision.impulse.magnitude / Time.fixedDeltaTime;
            if (impulse >= mass * _breakForceMultiplier)
            {
                _rigidbody.isKinematic = false;
                _broken = true;
            }
        }

    }
}
