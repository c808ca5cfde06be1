/*
 * Connects the Animator's End state to the CutScene on the same GameObject, whose EndStateEntered
 * does the cleanup.
 */
using UnityEngine;

namespace ParkingMania2.MissionLogic.CutScenes {
	public class CutSceneEnd : StateMachineBehaviour {
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			CutScene cutScene = animator.GetComponent<CutScene>();
			cutScene.EndStateEntered();
		}
	}
}
