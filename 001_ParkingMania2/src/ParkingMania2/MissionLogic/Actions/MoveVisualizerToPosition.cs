/*
 * Moves an object to the position and rotation of another object when the state is entered, then
 * finishes. If the target carries a BaseVisualizer, the object that the visualizer exposes as
 * Instance is moved instead of the target itself.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Helpers;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Actions")]
    public class MoveVisualizerToPosition : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault Target;

        [RequiredField]
        public FsmOwnerDefault Position;

        public override void Reset()
        {
	        Target = new FsmOwnerDefault();
	        Position = new FsmOwnerDefault();
        }

        public override void OnEnter()
        {
            var target = Fsm.GetOwnerDefaultTarget(Target).transform;
            var position = Fsm.GetOwnerDefaultTarget(Position).transform;

	        var obj = target.GetComponent<BaseVisualizer>();
	        if (obj != null)
	        {
		        target = obj.Instance.transform;
	        }

            target.position = position.position;
            target.rotation = position.rotation;

            // The search includes the moved object itself. Clearing linear and angular velocity
            // stops the moved bodies from carrying their previous motion into the new pose.
            var rigids = target.GetComponentsInChildren<Rigidbody>();
            foreach (var rigid in rigids)
            {
                rigid.velocity = Vector3.zero;
                rigid.angularVelocity = Vector3.zero;
            }

            Finish();
        }
    }
}
