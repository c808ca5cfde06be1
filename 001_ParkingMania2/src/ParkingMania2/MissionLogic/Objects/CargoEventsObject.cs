/*
 * Relays the required Cargo component's Dropped and Broken events to registered PlayMaker FSM
 * events. Awake subscribes and OnDestroy unsubscribes, while AddEvent and RemoveEvent keep one
 * list per event type.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.Vehicles;

namespace ParkingMania2.MissionLogic.Objects
{
	[RequireComponent(typeof(Cargo))]
	public class CargoEventsObject : MonoBehaviour
	{
		private Cargo _cargo;
		
		private class FsmEventData
		{
			public Fsm Fsm;
			public string Event;
			public string SourceVar;
		}
		
		List<FsmEventData> _droppedEvents;
		List<FsmEventData> _brokenEvents;
		
		public enum Type
		{
			Dropped,
			Broken
		}
		
		private void Awake()
		{
			_cargo = GetComponent<Cargo>();
			
			_droppedEvents = new List<FsmEventData>();
			_brokenEvents = new List<FsmEventData>();
			
			_cargo.Dropped += OnDropped;
			_cargo.Broken += OnBroken;
		}
		
		private void OnDestroy()
		{
			_cargo.Dropped -= OnDropped;
			_cargo.Broken -= OnBroken;
		}
		
		void OnBroken(Cargo cargo, CargoPlatform cargoPlatform)
		{
			SendEvents(_brokenEvents); 
		}
		
		void OnDropped(Cargo cargo, CargoPlatform cargoPlatform)
		{
			SendEvents(_droppedEvents);
		}
		
		/// <summary>
		/// Before firing, an entry with a SourceVar name sets that FSM GameObject variable to the
		/// nearest ObjectVisualizer on this object or its parents.
		/// </summary>
		void SendEvents(List<FsmEventData> events)
		{
			for(int i = 0; i < events.Count; i++)
			{
				if(!string.IsNullOrEmpty(events[i].SourceVar))
				{
					var fsmGameObject = events[i].Fsm.GetFsmGameObject(events[i].SourceVar);
				
					fsmGameObject.Value = gameObject.GetComponentInParent<ObjectVisualizer>().gameObject;
				}
				
				events[i].Fsm.Event(events[i].Event);
			}
		}
		
		/// <summary>
		/// Within a type, an entry is unique per Fsm and event name; adding an existing pair only
		/// replaces its SourceVar.
		/// </summary>
		public void AddEvent(Fsm Fsm, string Event, Type Type, string sourceVar = null)
		{
			var events = Type == Type.Broken ? _brokenEvents : _droppedEvents;
			
			for (int i = 0; i < events.Count; i++)
			{
				if (events[i].Fsm == Fsm && events[i].Event == Event)
				{
					events[i].SourceVar = sourceVar;
					return;
				}
			}
			
			FsmEventData data = new FsmEventData()
			{
				Fsm = Fsm,
				Event = Event,
				SourceVar = sourceVar
			};
			
			events.Add(data);
		}
		
		/// <summary>
		/// Removes every matching entry; the i-- keeps the loop from skipping the element that
		/// shifts into the removed slot.
		/// </summary>
		public void RemoveEvent(Fsm Fsm, string Event, Type Type)
		{
			var events = Type == Type.Broken ? _brokenEvents : _droppedEvents;
			
			for(int i = 0; i < events.Count; i++)
			{
				if(events[i].Fsm == Fsm && events[i].Event == Event)
				{
					events.RemoveAt(i);
					i--;
				}
			}
		}
	}
}
