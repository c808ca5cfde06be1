/*
 * Relays trailer events from the vehicle physics on this GameObject to registered PlayMaker state
 * machines. Each Type has its own list of (Fsm, event name, optional GameObject variable name)
 * entries, managed through AddEvent and RemoveEvent. When the physics raises attach, detach or
 * joint-broken, SendEvents walks the matching list in order. For each entry it can first store the
 * related vehicle's parent object in that state machine's variable, and then fires the named
 * event.
 */
using System.Collections.Generic;
using ParkingMania2.Vehicles.VehiclesPhysics;
using ParkingMania2.Vehicles;
using HutongGames.PlayMaker;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class TrailerEventsObject : MonoBehaviour
    {
        private List<FsmEventData> _attachedEvents;

        private List<FsmEventData> _brokenEvents;

        private List<FsmEventData> _detachedEvents;

        private IVehiclePhysics _vehicle;

        private void Awake()
        {
            // Requires a BasicVehiclePhysics on the same GameObject; the three physics events are
            // subscribed here and removed in OnDestroy.
            _vehicle = GetComponent<BasicVehiclePhysics>();
            _attachedEvents = new List<FsmEventData>();
            _detachedEvents = new List<FsmEventData>();
            _brokenEvents = new List<FsmEventData>();
            _vehicle.TrailerAttached += OnAttached;
            _vehicle.TrailerDetached += OnDetached;
            _vehicle.JointBroken += OnBroken;
        }

        private void OnDestroy()
        {
            _vehicle.TrailerAttached -= OnAttached;
            _vehicle.TrailerDetached -= OnDetached;
            _vehicle.JointBroken -= OnBroken;
        }

        private void OnAttached(IVehiclePhysics tractor)
        {
            SendEvents(_attachedEvents, tractor);
        }

        private void OnDetached(IVehiclePhysics tractor)
        {
            SendEvents(_detachedEvents, tractor);
        }

        private void OnBroken(IVehiclePhysics trailer, IVehiclePhysics tractor)
        {
            // For a broken joint the trailer is passed on, while attach and detach pass the
            // tractor.
            SendEvents(_brokenEvents, trailer);
        }

        private void SendEvents(List<FsmEventData> events, IVehiclePhysics physics)
        {
            for (int i = 0; i < events.Count; i++)
            {
                if (!string.IsNullOrEmpty(events[i].SourceVar))
                {
                    FsmGameObject sourceVar = events[i].Fsm.GetFsmGameObject(events[i].SourceVar);
                    // The value stored is the parent of the physics object's transform, not the
                    // physics object itself.
                    sourceVar.Value = physics.GameObject.transform.parent.gameObject;
                }

                events[i].Fsm.Event(events[i].Event);
            }
        }

        /// <summary>
        /// Any value other than JointBroken or TrailerDetached maps to the attached list.
        /// </summary>
        private List<FsmEventData> GetEventsList(Type type)
        {
            if (type == Type.JointBroken)
                return _brokenEvents;
            if (type == Type.TrailerDetached)
                return _detachedEvents;
            return _attachedEvents;
        }

        public void AddEvent(Fsm Fsm, string Event, Type type, string sourceVar = null)
        {
            List<FsmEventData> list = GetEventsList(type);

            // Entries are unique per (Fsm, event name): adding an existing pair only replaces its
            // SourceVar. String == compares by value.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Fsm == Fsm && list[i].Event == Event)
                {
                    list[i].SourceVar = sourceVar;
                    return;
                }
            }

            var data = new FsmEventData();
            data.Fsm = Fsm;
            data.Event = Event;
            data.SourceVar = sourceVar;
            list.Add(data);
        }

        public void RemoveEvent(Fsm Fsm, string Event, Type type)
        {
            List<FsmEventData> list = GetEventsList(type);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Fsm == Fsm && list[i].Event == Event)
                {
                    list.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the next element from being skipped, so
                    // every matching entry is removed.
                    i--;
                }
            }
        }

        public enum Type
        {
            TrailerAttached,
            TrailerDetached,
            JointBroken
        }

        private class FsmEventData
        {
            public string Event;
            public Fsm Fsm;
            public string SourceVar;
        }
    }
}
