/*
 * On entering the state machine, picks IdleIndex 0, 1 or 2 and a playback speed between 0.7 and
 * 1.2.
 */
using System;
using UnityEngine;

namespace ParkingMania2.Crowd
{
	public class RandomIdle : StateMachineBehaviour
	{
		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			animator.SetInteger("IdleIndex", UnityEngine.Random.Range(0, 3));
			animator.speed = UnityEngine.Random.Range(0.7f, 1.2f);
		}
	}
}
