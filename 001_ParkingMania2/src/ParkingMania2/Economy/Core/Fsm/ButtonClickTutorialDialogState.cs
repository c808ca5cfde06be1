using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The button hint of the tutorial dialogs; no tutorial step shows it.
    /// </summary>
    public class ButtonClickTutorialDialogState : DialogState
    {
        public ButtonClickTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.SelectTutorial, canProcessReturn, nestedFsm)
        {
        }
    }
}
