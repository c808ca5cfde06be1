/*
 * Registers or unregisters a cargo event whenever its PlayMaker state is entered. For each listed
 * owner object, it takes every Cargo found in that object's children, including inactive ones. It
 * gives each cargo a CargoEventsObject and then adds or removes an event aimed at an FSM, which it
 * finds by name on the action's own GameObject. The Add flag chooses between adding and removing.
 * SaveTo is passed only when adding.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Conditions")]
    public class AddRemoveCargoEvent : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmOwnerDefault[] CargoVisualizers;

        [RequiredField]
        public FsmString TargetFsm;

        [RequiredField]
        public FsmString BrokenEventName;

        public FsmString SaveTo;

        public CargoEventsObject.Type EventType;

        public FsmBool Add;

        public override void Reset()
        {
            TargetFsm = new FsmString { UseVariable = false };
            SaveTo = new FsmString { UseVariable = false, Value = null };
            BrokenEventName = new FsmString { UseVariable = false };
            // The owner list starts with one empty slot. Add defaults to true and the event type
            // defaults to Dropped.
            CargoVisualizers = new FsmOwnerDefault[1];
            Add = new FsmBool { UseVariable = false, Value = true };
            EventType = CargoEventsObject.Type.Dropped;
        }

        public override void OnEnter()
        {
            foreach (FsmOwnerDefault ownerDefault in CargoVisualizers)
            {
                GameObject visualObject = Fsm.GetOwnerDefaultTarget(ownerDefault);
                // Passing true includes inactive children, so cargo on disabled objects is also
                // covered.
                Cargo[] cargoes = visualObject.GetComponentsInChildren<Cargo>(true);

                foreach(Cargo cargo in cargoes)
                {
                    CargoEventsObject obj = cargo.GetComponent<CargoEventsObject>();

                    if (obj == null)
                    {
                        // The events component is created on first use and reused after that, so a
                        // later remove call reaches the same instance.
                        obj = cargo.gameObject.AddComponent<CargoEventsObject>();
                    }

                    if (Add.Value)
                    {
                        // The FSM is found by name on the GameObject that runs this action, not on
                        // the cargo, and the lookup is repeated for each cargo.
                        obj.AddEvent(PlayMakerFSM.FindFsmOnGameObject(Fsm.GameObject, TargetFsm.Value).Fsm,
                            BrokenEventName.Value, EventType, SaveTo.Value);
                    }
                    else
                    {
                        // Removing passes the same FSM, name and type as adding, but no SaveTo.
                        obj.RemoveEvent(PlayMakerFSM.FindFsmOnGameObject(Fsm.GameObject, TargetFsm.Value).Fsm,
                            BrokenEventName.Value, EventType);
                    }
                }
            }

            // The action does its work once per state entry and finishes at once.
            Finish();
        }
    }
}
