/*
 * Turns Unity's per-collider trigger callbacks into per-rigidbody enter and exit notifications for
 * subscribers. The dictionary maps each rigidbody inside the trigger to the set of its colliders
 * currently overlapping. The enter event fires when a body's first collider is seen, and the exit
 * event when its last recorded collider leaves. OnTriggerStay registers unseen bodies just as
 * OnTriggerEnter does, so a body already overlapping is still reported as entering. Colliders
 * without an attached rigidbody are ignored.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class TriggerEventsObject : MonoBehaviour
    {
        private Dictionary<Rigidbody, HashSet<Collider>> EnteredRigidBodies = new Dictionary <Rigidbody, HashSet<Collider>>(10);

        public void Reset()
        {
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other == null)
            {
                return;
            }

            if (other.attachedRigidbody == null)
            {
                return;
            }

            // A car with three colliders fires enter once, on the first; the other two only join
            // its set, and HashSet ignores repeats from Stay.
            if (EnteredRigidBodies.ContainsKey(other.attachedRigidbody))
            {
                EnteredRigidBodies[other.attachedRigidbody].Add(other);
            }
            else
            {
                OnTriggerEnterDelegate(other, gameObject);
                EnteredRigidBodies.Add(other.attachedRigidbody, new HashSet<Collider> { other });
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other == null)
            {
                return;
            }

            if (other.attachedRigidbody == null)
            {
                return;
            }

            // Colliders never recorded are ignored, so they cannot end a body's presence early.
            if (!EnteredRigidBodies.ContainsKey(other.attachedRigidbody) || !EnteredRigidBodies[other.attachedRigidbody].Contains(other))
            {
                return;
            }

            // The body is removed and exit fires only when the leaving collider is the last in its
            // set. The exit event carries that last collider.
            if (EnteredRigidBodies[other.attachedRigidbody].Count > 1)
            {
                EnteredRigidBodies[other.attachedRigidbody].Remove(other);
            }
            else
            {
                EnteredRigidBodies.Remove(other.attachedRigidbody);
                OnTriggerExitDelegate(other, gameObject);
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.attachedRigidbody == null)
            {
                return;
            }

            if (EnteredRigidBodies.ContainsKey(other.attachedRigidbody))
            {
                EnteredRigidBodies[other.attachedRigidbody].Add(other);
            }
            else
            {
                OnTriggerEnterDelegate(other, gameObject);
                EnteredRigidBodies.Add(other.attachedRigidbody, new HashSet<Collider> { other });
            }
        }
        
        /// <summary>
        /// Each event starts with an empty handler, so the raise calls above need no null check.
        /// </summary>
        public event Action<Collider, GameObject> OnTriggerStayDelegate = delegate(Collider other, GameObject go) {};
        public event Action<Collider, GameObject> OnTriggerEnterDelegate = delegate(Collider other, GameObject go) {};
        public event Action<Collider, GameObject> OnTriggerExitDelegate = delegate(Collider other, GameObject go) {};
    }
}
