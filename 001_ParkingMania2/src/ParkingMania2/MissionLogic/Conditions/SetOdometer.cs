/*
 * Resets the shared Odometer on state entry and sets whether it is active. It also sets the target
 * distance if one is given and the event to fire when that distance is reached. It then passes
 * this action's Fsm to the odometer and finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Objects;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Conditions
{
    [ActionCategory("PM2 Conditions")]
    public class SetOdometer : FsmStateAction
    {
        [RequiredField]
        public FsmBool Enable;

        public FsmFloat Distance;

        public FsmEvent DistanceReachedEvent;

        public override void Reset()
        {
            Enable = new FsmBool { UseVariable = false, Value = true };
            Distance = new FsmFloat { UseVariable = true };
            DistanceReachedEvent = new FsmEvent(string.Empty);
        }

        public override void OnEnter()
        {
            // The reset happens before the odometer is turned on or off, so each entry starts it
            // from its reset state.
            Odometer.Instance.Reset();

            Odometer.Instance.gameObject.SetActive(Enable.Value);

            // If no Distance variable is given, the odometer keeps its earlier target.
            if (!Distance.IsNone)
            {
                Odometer.Instance.Distance = Distance.Value;
            }
            
            // An empty event name leaves the odometer's earlier event in place.
            if (!FsmEvent.IsNullOrEmpty(DistanceReachedEvent))
            {
                Odometer.Instance.DistanceReachedEvent = DistanceReachedEvent;
            }

            Odometer.Instance.Fsm = Fsm;

            Finish();
        }
    }
}
