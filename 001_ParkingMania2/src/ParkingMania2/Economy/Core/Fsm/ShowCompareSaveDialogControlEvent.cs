namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.Existing;
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Visualization.Views.Dialogs;

    /// <summary>
    /// Shows the save comparison in the given view state; shown again while open, it switches the
    /// state.
    /// </summary>
    public class ShowCompareSaveDialogControlEvent : ShowDialogControlEvent
    {
        public readonly CompareSaveDialogViewState ViewState;

        public ShowCompareSaveDialogControlEvent(CompareSaveDialogViewState viewState, CompareSaveEntity model) : base(DialogType.CompareSave, model)
        {
            ViewState = viewState;
        }
    }
}
