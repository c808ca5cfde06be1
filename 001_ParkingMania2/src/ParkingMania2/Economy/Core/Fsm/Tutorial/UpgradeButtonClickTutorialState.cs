/*
 * Tutorial step that completes on any click event of the vehicle components button, without
 * checking which vehicle is open.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the upgrade button opens the component upgrades.
    /// </summary>
    public class UpgradeButtonClickTutorialState : TutorialState
    {
        public UpgradeButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // Only the event type is tested; the fields of the event are ignored.
            return controlEvent is VehicleComponentsButtonClickEvent;
        }
    }
}
