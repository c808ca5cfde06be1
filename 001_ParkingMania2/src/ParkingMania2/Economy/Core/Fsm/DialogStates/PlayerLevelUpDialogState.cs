using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class PlayerLevelUpDialogState : DialogState
    {
        public PlayerLevelUpDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.PlayerLevelUp, canProcessReturn, nestedFsm)
        {
        }
    }
}
