using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class CloudTutorialDialogState : DialogState
    {
        public CloudTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.CloudTutorial, canProcessReturn, nestedFsm)
        {
        }
    }
}
