/*
 * A PlayMaker state action that, on entering its state, either attaches a clickable world button
 * to each listed object or removes one from it, then finishes at once. Added buttons are placed
 * under the object's visualizer instance and registered with the level logic as disposables. A
 * click finds the named FSM on this action's own game object, can write the clicked object into
 * one of that FSM's GameObject variables, and then sends it the configured event.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.UGUI.World;
using UnityEngine;


namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Conditions")]
	public class AddRemoveButton : FsmStateAction
	{
		[RequiredField]
		public FsmGameObject[] Objects;
		public FsmString TargetFsm;
		public FsmString ClickEvent;
		public FsmGameObject ButtonPrefab;
		public FsmString SaveTo;
		public FsmBool Add;

		public AddRemoveButton()
		{
		}

		/// <summary>
		/// Defaults to adding, with one empty object slot and null literal names for the target
		/// FSM, the click event and the save variable.
		/// </summary>
		public override void Reset()
		{
			Objects = new FsmGameObject[1];
			Add = new FsmBool();
			Add.UseVariable = false;
			Add.Value = true;
			SaveTo = new FsmString();
			SaveTo.UseVariable = false;
			SaveTo.Value = null;
			ClickEvent = new FsmString();
			ClickEvent.UseVariable = false;
			ClickEvent.Value = null;
			TargetFsm = new FsmString();
			TargetFsm.UseVariable = false;
			TargetFsm.Value = null;
		}

		public override void OnEnter()
		{
			foreach (FsmGameObject fsmGameObject in Objects)
			{
				if (Add.Value)
				{
					BaseVisualizer baseVisualizer = fsmGameObject.Value.transform.GetComponent<BaseVisualizer>();
					GameObject instance = Object.Instantiate(ButtonPrefab.Value);
					// The button goes under the visualizer's Instance rather than the listed
					// object; with worldPositionStays false and a zero local position, it sits at
					// that instance's origin.
					instance.transform.SetParent(baseVisualizer.Instance.transform, false);
					instance.transform.localPosition = Vector3.zero;
					UI_WorldObjectButton uiWorldObjectButton = instance.GetComponentInChildren<UI_WorldObjectButton>(true);
					// The handler is this action's OnClick, so every click is routed to the FSM
					// named by TargetFsm.
					uiWorldObjectButton.OnButtonClick += OnClick;
					uiWorldObjectButton.Show(Vector3.zero);
					GameEngine.Instance.LevelLogic.AddDisposableObject(new ButtonDisposable(uiWorldObjectButton));
				}
				else
				{
					// Removal searches the object's children, inactive ones included, and destroys
					// only the first button found; an object with no button is skipped.
					UI_WorldObjectButton uiWorldObjectButton = fsmGameObject.Value.GetComponentInChildren<UI_WorldObjectButton>(true);
					if (uiWorldObjectButton != null)
					{
						uiWorldObjectButton.Hide();
						UnityEngine.Object.Destroy(uiWorldObjectButton.gameObject);
					}
				}
			}
			Finish();
		}

		private void OnClick(UI_WorldObjectButton uiWorldObjectButton)
		{
			// The FSM is looked up at click time, not when the button was added.
			Fsm fsm = PlayMakerFSM.FindFsmOnGameObject(Fsm.GameObject, TargetFsm.Value).Fsm;
			if (!string.IsNullOrEmpty(SaveTo.Value))
			{
				FsmGameObject fsmVariable = fsm.GetFsmGameObject(SaveTo.Value);
				// The saved object is the visualizer that owns the clicked button, found by
				// walking up the hierarchy from the button.
				fsmVariable.Value = uiWorldObjectButton.GetComponentInParent<BaseVisualizer>().gameObject;
			}
			fsm.Event(ClickEvent.Value);
		}
	}
}
