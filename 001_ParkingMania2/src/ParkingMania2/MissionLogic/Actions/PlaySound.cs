/*
 * Asks the sound manager to play the sound with the configured ID when the state is entered, then
 * finishes in the same call.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using ParkingMania2.Engine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class PlaySound : FsmStateAction
	{
		[RequiredField]
		public FsmString SoundID;

		public override void Reset()
		{
			SoundID = new FsmString { UseVariable = false };
		}

		public override void OnEnter()
		{
			GameEngine.Instance.SoundManager.PlaySound(SoundID.Value);
			Finish();
		}
	}
}
