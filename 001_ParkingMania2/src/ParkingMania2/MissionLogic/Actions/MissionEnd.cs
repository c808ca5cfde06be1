/*
 * Ends the current campaign mission when the state is entered, as a failure or a completion
 * depending on FailMission. The chosen check on the mission returns a command result, which is
 * executed at once before the action finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Engine;
using ParkingMania2.Events;

namespace ParkingMania2.MissionLogic.Actions
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	[ActionCategory("PM2 Actions")]
	[Tooltip("Completes or fails mission")]
	public class MissionEnd : FsmStateAction
	{
		[Tooltip("Fail mission")]
		public bool FailMission;

		public override void Reset()
		{
			FailMission = false;
		}

		public override void OnEnter()
		{
		    var currentMission = GameEngine.Instance.LevelLogic.CurrentCampaignMission;

            Campaign.Commands.CommandResult result;

			if (FailMission)
			{
				// Only the failure path posts the restart-control event, and it posts it before
				// the cancel check runs.
				GameEventSystem.Instance.AddEvent(new EnableRestartMissionControlEvent());
				result = currentMission.CanCancel();
			}
			else
			{
				result = currentMission.CanFinish();
			}
            result.Execute(false);

            Finish();
		}
	}
}
