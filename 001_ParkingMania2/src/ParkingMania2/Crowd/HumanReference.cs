/*
 * While enabled, shows a pooled crowd human at this object's position and rotation, using this
 * object's animator controller. On disable it returns the human to the pool, unless the engine is
 * already gone.
 */
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2.Crowd
{
	public class HumanReference : MonoBehaviour
	{
		public RuntimeAnimatorController AnimationController;

		private CrowdHuman _human;

		private void OnEnable()
		{
			_human = GameEngine.Instance.CrowdManager.GetHuman();
			_human.Animator.runtimeAnimatorController = AnimationController;
			_human.Root.position = transform.position;
			_human.Root.rotation = transform.rotation;
		}

		private void OnDisable()
		{
			if (GameEngine.Instance == null)
			{
				return;
			}
			GameEngine.Instance.CrowdManager.ReleaseHuman(_human);
			_human = null;
		}
	}
}
