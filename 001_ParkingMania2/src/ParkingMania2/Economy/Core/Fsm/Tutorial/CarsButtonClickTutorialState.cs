/*
 * Tutorial step that only a CarsButtonClickEvent finishes. Its constructor arguments pass
 * unchanged to TutorialState.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the cars button is clicked.
    /// </summary>
    public class CarsButtonClickTutorialState : TutorialState
    {
        public CarsButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // The is test also matches subclasses of CarsButtonClickEvent, and it is false for
            // null.
            return controlEvent is CarsButtonClickEvent;
        }
    }
}
