/*
 * Tutorial step that only a GarageButtonClickEvent finishes; its constructor arguments pass
 * straight to TutorialState.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the garage button is clicked.
    /// </summary>
    public class GarageButtonClickTutorialState : TutorialState
    {
        public GarageButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // The is test is false for null, so only a real garage click counts.
            return controlEvent is GarageButtonClickEvent;
        }
    }
}
