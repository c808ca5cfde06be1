/*
 * Tutorial step that finishes when the vehicle the tutorial names is selected. The target is not
 * stored; it is worked out from the current tutorial on every check.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Store;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the tutorial's vehicle is bought. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class ConfirmBuyVehicleButtonClickTutorialState : TutorialState
    {
        /// <summary>
        /// Given by whoever builds the step, and called with the step's Tutorial each time Target
        /// is read.
        /// </summary>
        private readonly Func<Existing.Tutorial, CardPurchase> _targetFunc;

        public ConfirmBuyVehicleButtonClickTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, CardPurchase> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private CardPurchase Target
        {
            // Worked out again on every read, so it follows any change to the tutorial between
            // events.
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            SelectVehicleControlEvent selectEvent = controlEvent as SelectVehicleControlEvent;
            // Example: a select event whose sale info has the target card purchase finishes the
            // step, while other events or other cards return false.
            return selectEvent != null && selectEvent.VehicleSaleInfo.CardPurchase == Target;
        }
    }
}
