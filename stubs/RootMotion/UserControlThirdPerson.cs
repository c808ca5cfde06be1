// Stand-in for RootMotion (PuppetMaster demos): the player's control of a third-person
// character. Each frame it turns the input axes into the move the character should make.
using UnityEngine;

namespace RootMotion.Demos
{
    public class UserControlThirdPerson : MonoBehaviour
    {
        /// <summary>
        /// What the character is asked to do this frame.
        /// </summary>
        public struct State
        {
            /// <summary>
            /// Direction and speed in world space; length 1 is a run, 0.5 a walk.
            /// </summary>
            public Vector3 move;

            public bool jump;
        }

        public State state;

        /// <summary>
        /// Walk at half speed rather than run.
        /// </summary>
        public bool walkByDefault;

        protected virtual void Update()
        {
            // The axes are taken relative to the camera's heading, or to the world without a camera.
            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            if (move.sqrMagnitude > 1f)
                move.Normalize();
            Camera cam = Camera.main;
            if (cam != null)
                move = Quaternion.Euler(0f, cam.transform.eulerAngles.y, 0f) * move;
            state.move = move * (walkByDefault ? 0.5f : 1f);
            state.jump = Input.GetKey(KeyCode.Space);
        }
    }
}
