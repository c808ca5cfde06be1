using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ConfirmResetProgressDialogState : DialogState
    {
        public ConfirmResetProgressDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmResetProgress, canProcessReturn, nestedFsm)
        {
        }
    }
}
