/*
 * Tutorial step that only a BackButtonClickEvent finishes. The tutorial type, nested machine and
 * return flag go unchanged to TutorialState.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the back button is clicked.
    /// </summary>
    public class BackButtonClickTutorialState : TutorialState
    {
        public BackButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // The is test is false for null, so a null event never finishes the step.
            return controlEvent is BackButtonClickEvent;
        }
    }
}
