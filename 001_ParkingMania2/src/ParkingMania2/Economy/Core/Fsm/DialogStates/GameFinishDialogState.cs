using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class GameFinishDialogState : DialogState
    {
        public GameFinishDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.GameFinish, canProcessReturn, nestedFsm)
        {
        }
    }
}
