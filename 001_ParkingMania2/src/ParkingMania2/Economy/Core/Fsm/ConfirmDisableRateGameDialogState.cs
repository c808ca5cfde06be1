/*
 * Dialog state for disabling the rate-game prompt. It overrides nothing, so its view comes from
 * DialogState itself.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ConfirmDisableRateGameDialogState : DialogState
    {
        public ConfirmDisableRateGameDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmDisableRateGame, canProcessReturn, nestedFsm)
        {
        }
    }
}
