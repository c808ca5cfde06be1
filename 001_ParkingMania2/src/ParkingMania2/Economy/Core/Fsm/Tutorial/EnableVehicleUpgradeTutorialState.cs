/*
 * Tutorial step that finishes when the upgrade the tutorial names is enabled. The target comes
 * from a function of the tutorial and is worked out again on each check, not captured at
 * construction.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the tutorial's upgrade is put on. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class EnableVehicleUpgradeTutorialState : TutorialState
    {
        /// <summary>
        /// Called with the step's Tutorial on every read of Target.
        /// </summary>
        private readonly Func<Existing.Tutorial, VehicleUpgrade> _targetFunc;

        public EnableVehicleUpgradeTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, VehicleUpgrade> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private VehicleUpgrade Target
        {
            // Reading this again for each event keeps the target in step with the tutorial's
            // current data.
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            EnableVehicleUpgradeControlEvent selectEvent = controlEvent as EnableVehicleUpgradeControlEvent;
            // Example: an enable event for the target upgrade returns true, while any other event,
            // or an enable event for a different upgrade, returns false.
            return selectEvent != null && selectEvent.VehicleUpgrade == Target;
        }
    }
}
