/*
 * Tutorial step that completes when the upgrades screen is opened for the upgrade type of a
 * category that the supplied function picks from the tutorial.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the upgrades of the tutorial's category are opened. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class SelectVehicleUpgradeCategoryTutorialState : TutorialState
    {
        /// <summary>
        /// Called on each Target read; the result must not be null when a
        /// ShowUpgradesButtonClickEvent arrives, because its UpgradeType is read.
        /// </summary>
        private readonly Func<Existing.Tutorial, VehicleUpgradeCategory> _targetFunc;

        public SelectVehicleUpgradeCategoryTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, VehicleUpgradeCategory> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private VehicleUpgradeCategory Target
        {
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            ShowUpgradesButtonClickEvent selectEvent = controlEvent as ShowUpgradesButtonClickEvent;
            // Matching is by upgrade type only, so any category that shares that UpgradeType also
            // finishes the step.
            return selectEvent != null && selectEvent.UpgradeType == Target.UpgradeType;
        }
    }
}
