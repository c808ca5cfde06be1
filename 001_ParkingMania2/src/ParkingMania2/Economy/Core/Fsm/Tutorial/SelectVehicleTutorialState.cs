/*
 * Tutorial step that completes when the player picks the vehicle sale entry that the supplied
 * function chooses from the running tutorial.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the tutorial's vehicle is chosen. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class SelectVehicleTutorialState : TutorialState
    {
        /// <summary>
        /// Evaluated on every Target read, so the expected vehicle follows the tutorial's current
        /// data.
        /// </summary>
        private readonly Func<Existing.Tutorial, VehicleSaleInfo> _targetFunc;

        public SelectVehicleTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, VehicleSaleInfo> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private VehicleSaleInfo Target
        {
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            SelectVehicleControlEvent selectEvent = controlEvent as SelectVehicleControlEvent;
            // Only a SelectVehicleControlEvent can pass, and its VehicleSaleInfo is compared with
            // == against the freshly computed target.
            return selectEvent != null && selectEvent.VehicleSaleInfo == Target;
        }
    }
}
