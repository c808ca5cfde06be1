/*
 * Mirrors the cargo event action, but for vehicles. For each listed owner object, it collects
 * every BasicVehiclePhysics in its children, inactive ones included. It makes sure each has a
 * TrailerEventsObject and adds or removes an event aimed at an FSM, which it finds by name on this
 * action's own GameObject. Add chooses which of the two happens. SaveTo is passed only when
 * adding. The action finishes on entry.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Conditions")]
    public class AddRemoveTrailerEvent : FsmStateAction
    {
        [UIHint(UIHint.Variable)]
        [RequiredField]
        public FsmOwnerDefault[] _vehicles;

        [RequiredField]
        public FsmString TargetFsm;

        [RequiredField]
        public FsmString EventName;

        public FsmString SaveTo;

        public TrailerEventsObject.Type EventType;

        public FsmBool Add;
        
        public override void Reset()
        {
            TargetFsm = new FsmString { UseVariable = false };
            SaveTo = new FsmString {UseVariable = false, Value = null};
            EventName = new FsmString {UseVariable = false};
            _vehicles = new FsmOwnerDefault[1];
            Add = new FsmBool {UseVariable = false, Value = true};
            // By default the event type is JointBroken and Add is true, so a freshly reset action
            // registers an event.
            EventType = TrailerEventsObject.Type.JointBroken;
        }

        public override void OnEnter()
        {
            foreach(FsmOwnerDefault ownerDefault in _vehicles)
            {
                GameObject visualObject = Fsm.GetOwnerDefaultTarget(ownerDefault);
                // Every vehicle physics component under the owner is covered, including inactive
                // ones, so one owner can bring in both a vehicle and its trailers.
                BasicVehiclePhysics[] vehiclesPhysics = visualObject.GetComponentsInChildren<BasicVehiclePhysics>(true);

                foreach(BasicVehiclePhysics vehiclePh in vehiclesPhysics)
                {
                    TrailerEventsObject obj = vehiclePh.GetComponent<TrailerEventsObject>();

                    if (obj == null)
                    {
                        // The component is created on first use, so a later remove reaches the
                        // same instance that an earlier add filled.
                        obj = vehiclePh.gameObject.AddComponent<TrailerEventsObject>();
                    }

                    if (Add.Value)
                    {
                        // The target FSM is found by name on this action's GameObject, not on the
                        // vehicle.
                        obj.AddEvent(PlayMakerFSM.FindFsmOnGameObject(Fsm.GameObject, TargetFsm.Value).Fsm,
                            EventName.Value, EventType, SaveTo.Value);
                    }
                    else
                    {
                        obj.RemoveEvent(PlayMakerFSM.FindFsmOnGameObject(Fsm.GameObject, TargetFsm.Value).Fsm,
                            EventName.Value, EventType);
                    }
                }
            }
            // The action finishes at once; it does not wait for the event to fire.
            Finish();
        }
    }
}
