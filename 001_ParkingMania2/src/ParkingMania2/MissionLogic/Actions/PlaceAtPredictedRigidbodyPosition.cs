/*
 * Places an object where a rigidbody is expected to be after a given time if it keeps its current
 * velocity, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class PlaceAtPredictedRigidbodyPosition : FsmStateAction
	{
		[HutongGames.PlayMaker.Tooltip("Will check object and its children for rigidbody")]
		[RequiredField]
		public FsmGameObject Rigidbody;

		[RequiredField]
		public FsmGameObject Object;

		[RequiredField]
		public FsmFloat Time;

		[RequiredField]
		public FsmVector3 Shift;

		public override void Reset()
		{
			Time = new FsmFloat { UseVariable = false, Value = 1 };
			Shift = new FsmVector3 { UseVariable = false, Value = Vector3.zero };
			Rigidbody = new FsmGameObject { UseVariable = false, Value = null };
			Object = new FsmGameObject { UseVariable = false, Value = null };
		}

		public override void OnEnter()
		{
			var rigidbody = Rigidbody.Value.GetComponentInChildren<Rigidbody>();

			if (rigidbody != null)
			{
				// Linear extrapolation: a body at (0,0,0) moving at (2,0,5), with Time 1 and Shift
				// (0,1,0), puts the object at (2,1,5). When no rigidbody is found on the object or
				// its children, the object stays where it is.
				Object.Value.transform.position = rigidbody.position + rigidbody.velocity * Time.Value + Shift.Value;
			}

			Finish();
		}
	}
}
