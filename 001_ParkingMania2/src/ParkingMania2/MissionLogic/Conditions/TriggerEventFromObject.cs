/*
 * Listens for trigger callbacks from TriggerEventsObject components and forwards them into this
 * state machine. OnEnter resolves the visualizer and collects every TriggerEventsObject under the
 * chosen object, inactive ones included. It then subscribes OnTriggerEvent to the enter, stay or
 * exit delegate picked by `trigger`. The action finishes at once, but the subscriptions stay live
 * until OnExit removes them from the same cached array. A callback counts only when the other
 * collider's rigidbody belongs to the visualizer's current instance; it can store the source and
 * the instance, then sends sendEvent.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.MissionLogic.Objects;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Conditions {
	[ActionCategory("PM2 Conditions")]
	public class TriggerEventFromObject : FsmStateAction {
		/// <summary>
		/// Chooses which of the three delegates is used; OnEnter and OnExit switch on the same
		/// value, so subscribe and unsubscribe stay paired.
		/// </summary>
		public TriggerType trigger;
		[HutongGames.PlayMaker.Tooltip("Object to get events from")]
		[UIHint(UIHint.Variable)]
		public FsmOwnerDefault TriggerEventsObject;
		public FsmFloat TriggerRadius;
		[CheckForComponent(typeof(BaseVisualizer))]
		[UIHint(UIHint.Variable)]
		[HutongGames.PlayMaker.Tooltip("Visualizer to check trigger with")]
		public FsmOwnerDefault Visualizer;
		public FsmEvent sendEvent;
		[UIHint(UIHint.Variable)]
		public FsmGameObject SaveToVariable;
		[UIHint(UIHint.Variable)]
		public FsmGameObject VisualizerVariable;

		/// <summary>
		/// Cached so OnExit unsubscribes from exactly the components OnEnter found, even if the
		/// hierarchy changed in between.
		/// </summary>
		ParkingMania2.MissionLogic.Objects.TriggerEventsObject[] _triggerEventsObjects;
		BaseVisualizer _visualizer;

		public override void Reset() {
			TriggerEventsObject = new FsmOwnerDefault();
			Visualizer = new FsmOwnerDefault();
			SaveToVariable = new FsmGameObject();
			SaveToVariable.UseVariable = true;
			VisualizerVariable = new FsmGameObject();
			VisualizerVariable.UseVariable = true;
			sendEvent = new FsmEvent(string.Empty);
			TriggerRadius = new FsmFloat();
			TriggerRadius.UseVariable = false;
			TriggerRadius.Value = 3f;
		}

		public override void OnEnter() {
			_visualizer = Fsm.GetOwnerDefaultTarget(Visualizer).GetComponent<BaseVisualizer>();
			GameObject go = Fsm.GetOwnerDefaultTarget(TriggerEventsObject);
			// Passing true includes inactive children, so triggers that are enabled later still
			// report.
			_triggerEventsObjects = go.GetComponentsInChildren<ParkingMania2.MissionLogic.Objects.TriggerEventsObject>(true);
			foreach (var triggerEventsObject in _triggerEventsObjects) {
				switch (trigger) {
					case TriggerType.OnTriggerEnter:
						triggerEventsObject.OnTriggerEnterDelegate += OnTriggerEvent;
						break;

					case TriggerType.OnTriggerStay:
						triggerEventsObject.OnTriggerStayDelegate += OnTriggerEvent;
						break;

					case TriggerType.OnTriggerExit:
						triggerEventsObject.OnTriggerExitDelegate += OnTriggerEvent;
						break;
				}
			}

			// Finishing does not remove the handlers; they keep firing while the state is active.
			Finish();
		}

		/// <summary>
		/// The match is made on the rigidbody's GameObject, not the collider's. A wheel collider on
		/// a child of the visualized vehicle still matches, because its attached rigidbody sits on
		/// the instance root.
		/// </summary>
		public void OnTriggerEvent(Collider other, GameObject eventSource) {
			if (other.attachedRigidbody.gameObject != _visualizer.Instance) {
				return;
			}

			if (!SaveToVariable.IsNone) {
				SaveToVariable.Value = eventSource;
			}

			if (!VisualizerVariable.IsNone) {
				VisualizerVariable.Value = _visualizer.Instance;
			}

			// The event is sent through Fsm, so it makes this state machine take a transition.
			Fsm.Event(sendEvent);
		}

		/// <summary>
		/// Mirrors OnEnter; if a handler were left subscribed, it would keep sending events after
		/// the state is left.
		/// </summary>
		public override void OnExit() {
			foreach (var triggerEventsObject in _triggerEventsObjects) {
				switch (trigger) {
					case TriggerType.OnTriggerEnter:
						triggerEventsObject.OnTriggerEnterDelegate -= OnTriggerEvent;
						break;

					case TriggerType.OnTriggerStay:
						triggerEventsObject.OnTriggerStayDelegate -= OnTriggerEvent;
						break;

					case TriggerType.OnTriggerExit:
						triggerEventsObject.OnTriggerExitDelegate -= OnTriggerEvent;
						break;
				}
			}
		}

		/// <summary>
		/// Builds a listener for each trigger collider on the target object by adding a new
		/// TriggerEventsObject to that collider's GameObject. Those colliders all share one
		/// GameObject, so two trigger colliders give two components on that same object.
		/// </summary>
		ParkingMania2.MissionLogic.Objects.TriggerEventsObject[] GetTriggerEventsObjects(FsmOwnerDefault fsmObject) {
			GameObject go = Fsm.GetOwnerDefaultTarget(fsmObject);
			var inTriggers = go.GetComponents<Collider>();
			List<ParkingMania2.MissionLogic.Objects.TriggerEventsObject> events = new List<ParkingMania2.MissionLogic.Objects.TriggerEventsObject>();
			foreach (var inTrigger in inTriggers) {
				if (inTrigger.isTrigger) {
					events.Add(inTrigger.gameObject.AddComponent<ParkingMania2.MissionLogic.Objects.TriggerEventsObject>());
				}
			}

			return events.ToArray();
		}
	}
}
