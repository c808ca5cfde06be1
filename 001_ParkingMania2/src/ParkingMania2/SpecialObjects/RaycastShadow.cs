/*
 * Projects a sprite shadow straight below the parent onto the first surface in _projectOnto within
 * _maxDistance, and hides it when nothing is hit or the surface is no farther than
 * _endFadeDistance.
 */
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class RaycastShadow : MonoBehaviour
    {
        private const float Shift = 0.05f;

        private SpriteRenderer _renderer;

        [SerializeField]
        private LayerMask _projectOnto;
        [SerializeField]
        private float _maxDistance = 100.0f;
        [Range(0.0f, 10.0f)]
        [SerializeField]
        private float _startFadeDistance = 5.0f;
        [Range(0.0f, 10.0f)]
        [SerializeField]
        private float _endFadeDistance = 1.0f;

        private void Awake()
        {
            _renderer = GetComponent<SpriteRenderer>();
        }

        void Update()
        {
            RaycastHit hit;
	        if (Physics.Raycast(transform.parent.position, Vector3.down, out hit, _maxDistance, _projectOnto) 
                && hit.distance > _endFadeDistance)
	        {
                _renderer.enabled = true;
                // The small lift along the normal keeps the sprite from z-fighting with the
                // surface.
                transform.position = hit.point + hit.normal * Shift;
                transform.rotation = Quaternion.LookRotation(hit.normal, Vector3.forward);

                Color c = _renderer.color;
                // Alpha ramps linearly from 0 at _endFadeDistance to 1 at _startFadeDistance: with
                // 5 and 1, a hit 3 away gives 0.5.
                c.a = Mathf.Clamp01((hit.distance - _endFadeDistance) / (_startFadeDistance - _endFadeDistance));
                _renderer.color = c;
	        }
            else
            {
                _renderer.enabled = false;
            }
        }
    }
}
