/*
 * Tutorial step that finishes only on a PauseButtonClickEvent. Its constructor arguments pass
 * straight to TutorialState.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the garage's missions button opens the map.
    /// </summary>
    public class MissionsButtonClickTutorialState : TutorialState
    {
        public MissionsButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // The is test is false for null and for every other event type.
            return controlEvent is PauseButtonClickEvent;
        }
    }
}
