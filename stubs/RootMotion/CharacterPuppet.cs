// Stand-in for RootMotion (PuppetMaster demos): the character a UserControlThirdPerson on the
// same object drives. Without animation root motion, it turns toward state.move and moves
// along it at runSpeed. Physics finds no ground on the stand-in, so jumps (state.jump with
// jumpPower) are not made.
using UnityEngine;

namespace RootMotion.Demos
{
    public class CharacterPuppet : MonoBehaviour
    {
        public float jumpPower = 12f;

        /// <summary>
        /// Metres per second at a move of length 1.
        /// </summary>
        public float runSpeed = 3f;

        /// <summary>
        /// How fast the character turns to its move direction (fraction per second).
        /// </summary>
        public float turnSpeed = 5f;

        private UserControlThirdPerson _userControl;

        private void Start()
        {
            _userControl = GetComponent<UserControlThirdPerson>();
        }

        private void Update()
        {
            if (_userControl == null)
                return;
            Vector3 move = _userControl.state.move;
            move.y = 0f;
            if (move.sqrMagnitude > 0.0001f)
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(move), Mathf.Clamp01(turnSpeed * Time.deltaTime));
            transform.position += move * runSpeed * Time.deltaTime;
        }
    }
}
