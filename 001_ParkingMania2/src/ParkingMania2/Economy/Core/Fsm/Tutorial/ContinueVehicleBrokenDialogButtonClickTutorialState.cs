/*
 * Tutorial step that finishes once the base IsDialogHidden check passes for
 * DialogType.VehicleBroken, that is, when the broken-vehicle dialog goes away.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the vehicle broken dialog is left.
    /// </summary>
    public class ContinueVehicleBrokenDialogButtonClickTutorialState : TutorialState
    {
        public ContinueVehicleBrokenDialogButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // Only this dialog type counts; other hidden dialogs are ignored.
            return IsDialogHidden(controlEvent, DialogType.VehicleBroken);
        }
    }
}
