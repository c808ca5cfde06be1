using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ConfirmApplicationQuitDialogState : DialogState
    {
        public ConfirmApplicationQuitDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmApplicationQuit, canProcessReturn, nestedFsm)
        {
        }
    }
}
