/*
 * Checks, on state entry, whether the first Cargo found on the given GameObject or its children is
 * broken. It fires BrokenEvent or NotBrokenEvent to match, then finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Vehicles;

namespace ParkingMania2.MissionLogic.Conditions
{
    [ActionCategory("PM2 Conditions")]
    public class IsCargoBroken : FsmStateAction
    {
        [RequiredField]
        public FsmGameObject CargoObject;

        public FsmEvent BrokenEvent;

        public FsmEvent NotBrokenEvent;

        public override void Reset()
        {
            CargoObject = new FsmGameObject();
        }

        public override void OnEnter()
        {
            // Without the include-inactive flag, cargo on inactive child objects is not found.
            Cargo cargo = CargoObject.Value.GetComponentInChildren<Cargo>();

            if (cargo.IsBroken)
            {
                Fsm.Event(BrokenEvent);
            }
            else
            {
                Fsm.Event(NotBrokenEvent);
            }

            Finish();
        }
    }
}
