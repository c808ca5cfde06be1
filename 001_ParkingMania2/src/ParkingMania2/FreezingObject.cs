/*
 * Keeps a static set of every enabled FreezingObject and records each one's local bounds in Awake.
 * On enable it also passes itself to the engine's DynamicMapLoader, when one exists, to update
 * parking places.
 */
using System.Collections.Generic;
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2
{
    public class FreezingObject : MonoBehaviour
    {
        private static readonly HashSet<FreezingObject> _freezingObjects = new HashSet<FreezingObject>();
        private static bool _inited = false;

        private const float CHANGE_STATE_DISTANCE_SQR = 1500;
        private const float DEFAULT_RADIUS = 2.5f;

        public Bounds Bounds;
        public float Radius = DEFAULT_RADIUS;

        public Rigidbody[] FreezingChildBodies { get; private set; }
        public Transform FreezingRootTransform { get; private set; }

        public static HashSet<FreezingObject> FreezingObjects { get { return _freezingObjects; } }

        public static void Init()
        {
            if (_inited)
                return;

            _inited = true;
        }

        private void Awake()
        {
            Bounds = HelperFunctions.GetLocalBounds(transform);
            // Bounds that are almost empty (size length under 0.01) are computed again with the
            // other GetLocalBounds options set.
            if (Bounds.size.magnitude < 0.01f)
            {
                Bounds = HelperFunctions.GetLocalBounds(transform, true, true, true);
            }
        }

        private void OnEnable()
        {
            _freezingObjects.Add(this);
            if(GameEngine.Instance && GameEngine.Instance.DynamicMapLoader != null)
                GameEngine.Instance.DynamicMapLoader.UpdateParkingPlaces(this);
        }

        private void OnDisable()
        {
            // Removing on disable keeps the shared set to enabled instances only.
            _freezingObjects.Remove(this);
        }

        private void OnDestroy()
        {
            
        }
    }
}
