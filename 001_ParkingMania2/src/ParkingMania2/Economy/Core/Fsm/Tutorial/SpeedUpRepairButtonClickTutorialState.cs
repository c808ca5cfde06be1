/*
 * Tutorial step that needs no target: any event of the speed-up repair dialog type finishes it,
 * whichever vehicle or repair the event refers to.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the repair dialog is opened.
    /// </summary>
    public class SpeedUpRepairButtonClickTutorialState : TutorialState
    {
        public SpeedUpRepairButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // Only the event type is tested; the event's contents are never inspected.
            return controlEvent is ShowSpeedUpRepairDialogControlEvent;
        }
    }
}
