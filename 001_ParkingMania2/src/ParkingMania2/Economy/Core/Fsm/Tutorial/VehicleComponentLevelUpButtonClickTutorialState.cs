/*
 * Tutorial step that completes on any request to show the confirm-category-upgrade dialog,
 * whatever category or component the event carries.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the upgrade of a component is asked for.
    /// </summary>
    public class VehicleComponentLevelUpButtonClickTutorialState : TutorialState
    {
        public VehicleComponentLevelUpButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // Only the event type is tested.
            return controlEvent is ShowConfirmCategoryUpgradeDialogControlEvent;
        }
    }
}
