// Stand-in for RootMotion (PuppetMaster): a ragdoll that follows an animated target. The
// ragdoll's bones are this object's descendants; each follows the bone of the same name under
// targetAnimator. Without physics, Active and Kinematic both follow the target exactly.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour
    {
        public enum Mode
        {
            Active,
            Kinematic
        }

        public Mode mode;

        public Animator targetAnimator;

        /// <summary>
        /// Puts every ragdoll bone at its target bone's pose.
        /// </summary>
        public void MoveToTarget()
        {
            if (targetAnimator == null)
                return;
            var targets = new Dictionary<string, Transform>();
            foreach (var target in targetAnimator.GetComponentsInChildren<Transform>())
                targets[target.name] = target;
            foreach (var bone in GetComponentsInChildren<Transform>())
            {
                Transform target;
                if (bone != transform && targets.TryGetValue(bone.name, out target))
                {
                    bone.position = target.position;
                    bone.rotation = target.rotation;
                }
            }
        }

        private void LateUpdate()
        {
            MoveToTarget();
        }
    }
}
