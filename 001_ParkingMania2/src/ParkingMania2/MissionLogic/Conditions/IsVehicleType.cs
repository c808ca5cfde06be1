/*
 * Compares a vehicle's kind with a chosen VehicleKind and fires EqualEvent or NotEqualEvent. It
 * finds the kind by looking up the vehicle instance's name, minus any clone suffix, in the
 * player's garage. If no visualizer object is set, the action only finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Helpers;

namespace ParkingMania2.MissionLogic.Conditions
{
    [ActionCategory("PM2 Conditions")]
    public class IsVehicleType : FsmStateAction
    {
        public FsmGameObject VehicleVisualizer;

        public FsmEnum Type;

        public FsmEvent EqualEvent;

        public FsmEvent NotEqualEvent;

        public override void Reset()
        {
            VehicleVisualizer = new FsmGameObject();
            Type = new FsmEnum()
            {
                EnumType = typeof (VehicleKind)
            };
        }

        public override void OnEnter()
        {
            // A null visualizer skips the check, so neither event fires.
            if (VehicleVisualizer.Value != null)
            {
                var visualizer = VehicleVisualizer.Value.GetComponent<VehicleVisualizer>();

                string vehicleName = visualizer.VehicleInstance.name;

                // Unity adds "(Clone)" to instantiated objects. For example, "Truck(Clone)"
                // becomes "Truck", which matches the garage id.
                if (vehicleName.EndsWith("(Clone)"))
                {
                    vehicleName = vehicleName.Remove(vehicleName.Length - "(Clone)".Length, "(Clone)".Length);
                }

                // The garage is searched by the name with the suffix removed.
                VehicleSaleInfo saleInfo = PlayerManager.Instance.Player.Garage.GetVehicleById(vehicleName);

                // The stored enum value is cast back to VehicleKind for the comparison.
                if (saleInfo.VehicleKind == (VehicleKind) Type.Value)
                {
                    if (!FsmEvent.IsNullOrEmpty(EqualEvent))
                    {
                        Fsm.Event(EqualEvent);
                    }
                }
                else
                {
                    if (!FsmEvent.IsNullOrEmpty(NotEqualEvent))
                    {
                        Fsm.Event(NotEqualEvent);
                    }
                }
            }

            Finish();
        }
    }
}
