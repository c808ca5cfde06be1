/*
 * Tutorial step that completes when the player selects one specific vehicle component, the one the
 * supplied function picks from the running tutorial.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the tutorial's component is selected. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class SelectVehicleComponentTutorialState : TutorialState
    {
        /// <summary>
        /// Chooses the expected component from the tutorial; it is called on every Target read and
        /// never cached.
        /// </summary>
        private readonly Func<Existing.Tutorial, VehicleComponent> _targetFunc;

        public SelectVehicleComponentTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, VehicleComponent> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private VehicleComponent Target
        {
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            SelectVehicleComponentControlEvent selectEvent = controlEvent as SelectVehicleComponentControlEvent;
            // Events of any other type give false before Target is read; a selection event matches
            // only if its component equals, by ==, the one computed at this moment.
            return selectEvent != null && selectEvent.VehicleComponent == Target;
        }
    }
}
