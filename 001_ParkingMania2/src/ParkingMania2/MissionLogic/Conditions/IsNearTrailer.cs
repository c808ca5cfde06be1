/*
 * Checks whether a nearly stopped vehicle's trailer hitch point is close to a trailer's attach
 * point, and fires NearEvent or NotNearEvent. It reads both visualizers once on entry and then
 * runs the check on entry and, if everyFrame is set, on every update. While the vehicle is moving,
 * neither event fires.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Helpers;

namespace ParkingMania2.MissionLogic.Conditions
{
    [ActionCategory("PM2 Conditions")]
    [Tooltip("Checks if player near trailer")]
    public class IsNearTrailer : FsmStateAction
    {
        [Tooltip("VehicleVisualizer to check if near trailer")]
        [UIHint(UIHint.Variable)]
        [CheckForComponent(typeof (VehicleVisualizer))]
        public FsmOwnerDefault VehicleVisualizer;

        [Tooltip("ParkingVisualizer to check as trailer")]
        [UIHint(UIHint.Variable)]
        [CheckForComponent(typeof (VehicleVisualizer))]
        public FsmOwnerDefault TrailerVisualizer;

        private VehicleVisualizer _vehicleVisualizer;
        private VehicleVisualizer _trailerVisualizer;

        /// <summary>
        /// The distance threshold in world units. It is compared in squared form, so two points
        /// must be closer than 2, which is a squared distance under 4.
        /// </summary>
        private const float Epsilon = 2.0f;

        public FsmEvent NearEvent;

        public FsmEvent NotNearEvent;

        [Tooltip("Check every frame")]
        public bool everyFrame;

        public override void Reset()
        {
            TrailerVisualizer = new FsmOwnerDefault();
            VehicleVisualizer = new FsmOwnerDefault();
        }

        public override void OnEnter()
        {
            _vehicleVisualizer = Fsm.GetOwnerDefaultTarget(VehicleVisualizer).GetComponent<VehicleVisualizer>();
            _trailerVisualizer = Fsm.GetOwnerDefaultTarget(TrailerVisualizer).GetComponent<VehicleVisualizer>();

            Action();

            // Without everyFrame, the check runs once. If the vehicle is moving at that moment,
            // neither event fires and the state just finishes.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            Action();
        }

        private void Action()
        {
            var speed = _vehicleVisualizer.VehicleInstance.VehiclePhysics.GetSpeed();
            
            // A squared speed above 1 means a speed above 1 unit, so the check is skipped that
            // frame.
            if (speed.sqrMagnitude > 1)
            {
                return;
            }

            // For example, hitch and attach points 1.5 apart give 2.25, which is below 4, so the
            // pair counts as near; 2.5 apart gives 6.25, which counts as not near.
            if ((_vehicleVisualizer.VehicleInstance.VehiclePhysics.AttachTrailerPoint.position -
                _trailerVisualizer.VehicleInstance.VehiclePhysics.AttachPoint.position).sqrMagnitude <
                Epsilon*Epsilon)
            {
                if (!FsmEvent.IsNullOrEmpty(NearEvent))
                {
                    Fsm.Event(NearEvent);
                }
            }
            else
            {
                if (!FsmEvent.IsNullOrEmpty(NotNearEvent))
                {
                    Fsm.Event(NotNearEvent);
                }
            }
        }
    }
}
