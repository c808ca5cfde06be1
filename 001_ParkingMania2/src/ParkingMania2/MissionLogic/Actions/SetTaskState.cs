/*
 * Marks tasks of the current mission as completed when the state is entered, then finishes. The
 * main task is task 0, and the two side tasks are tasks 1 and 2.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SetTaskState : FsmStateAction
	{
		[RequiredField]
		public FsmBool CompleteMainTask;

		[RequiredField]
		public FsmBool CompleteSideTask1;

		[RequiredField]
		public FsmBool CompleteSideTask2;

		public override void Reset()
		{
			CompleteMainTask = new FsmBool { UseVariable = false, Value = false };
			CompleteSideTask1 = new FsmBool { UseVariable = false, Value = false };
			CompleteSideTask2 = new FsmBool { UseVariable = false, Value = false };
		}

		public override void OnEnter()
		{
			// A false flag leaves its task unchanged; this action never sets a task back to
			// incomplete.
			if (CompleteMainTask.Value)
			{
				GameEngine.Instance.LevelLogic.CurrentMission.GetTask(0).Completed = true;
			}

			if (CompleteSideTask1.Value)
			{
				GameEngine.Instance.LevelLogic.CurrentMission.GetTask(1).Completed = true;
			}

			if (CompleteSideTask2.Value)
			{
				GameEngine.Instance.LevelLogic.CurrentMission.GetTask(2).Completed = true;
			}

			Finish();
		}
	}
}
