using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Shows the cloud save tutorial dialog; finished when it is closed.
    /// </summary>
    public class CloudTutorialState : DialogTutorialState
    {
        public CloudTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        protected override ShowDialogControlEvent CreateShowDialogControlEvent()
        {
            return new ShowEmptyDialogControlEvent(DialogType.CloudTutorial);
        }
    }
}
