namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

    /// <summary>
    /// Shows the warning chosen by the view state in a dialog of the given type.
    /// </summary>
    public class ShowWarningDialogControlEvent : ShowDialogControlEvent
    {
        public readonly WarningDialogViewState ViewState;

        public ShowWarningDialogControlEvent(WarningDialogViewState viewState, DialogType dialogType) : base(dialogType)
        {
            ViewState = viewState;
        }
    }
}
