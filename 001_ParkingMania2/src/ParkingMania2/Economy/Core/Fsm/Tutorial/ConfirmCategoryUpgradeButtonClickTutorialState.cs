/*
 * Tutorial step that only a ConfirmCategoryUpgradeButtonClick event finishes. Its constructor
 * arguments go unchanged to TutorialState.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the component upgrade is confirmed.
    /// </summary>
    public class ConfirmCategoryUpgradeButtonClickTutorialState : TutorialState
    {
        public ConfirmCategoryUpgradeButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // The is test also accepts subclasses and returns false for null.
            return controlEvent is ConfirmCategoryUpgradeButtonClick;
        }
    }
}
