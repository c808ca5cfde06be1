/*
 * Tutorial step that completes when the player selects the skin colour that the supplied function
 * picks from the running tutorial.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the tutorial's colour is chosen. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class SelectVehicleUpgradeColorTutorialState : TutorialState
    {
        /// <summary>
        /// Called on every Target read, so the expected colour is resolved at the moment the event
        /// is checked.
        /// </summary>
        private readonly Func<Existing.Tutorial, VehicleUpgradeColor> _targetFunc;

        public SelectVehicleUpgradeColorTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, VehicleUpgradeColor> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private VehicleUpgradeColor Target
        {
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            SelectSkinColorControlEvent selectEvent = controlEvent as SelectSkinColorControlEvent;
            // Events that are not colour events fail the null check before Target is evaluated; a
            // colour event passes only when its VehicleUpgradeColor equals the target under ==.
            return selectEvent != null && selectEvent.VehicleUpgradeColor == Target;
        }
    }
}
