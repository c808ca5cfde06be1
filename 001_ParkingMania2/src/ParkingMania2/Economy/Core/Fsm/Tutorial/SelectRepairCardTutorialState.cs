/*
 * Tutorial step that finishes when the repair card the tutorial names is chosen. The target is not
 * stored; it is read from the tutorial through the given function on every check.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the tutorial's repair card is chosen. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class SelectRepairCardTutorialState : TutorialState
    {
        /// <summary>
        /// Called with the step's Tutorial each time Target is read.
        /// </summary>
        private readonly Func<Existing.Tutorial, ItemQuantity> _targetFunc;

        public SelectRepairCardTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, ItemQuantity> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private ItemQuantity Target
        {
            // Worked out again per event, so a tutorial whose data changes still gets the current
            // card.
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            SelectRepairCardControlEvent selectEvent = controlEvent as SelectRepairCardControlEvent;
            // Example: a repair card event for the target card returns true, while any other
            // event, or an event for a different card, returns false.
            return selectEvent != null && selectEvent.RepairCard == Target;
        }
    }
}
