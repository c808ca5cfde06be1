using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ConfirmResetTutorialDialogState : DialogState
    {
        public ConfirmResetTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmResetTutorial, canProcessReturn, nestedFsm)
        {
        }
    }
}
