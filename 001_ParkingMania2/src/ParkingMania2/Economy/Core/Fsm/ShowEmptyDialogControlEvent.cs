namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// Shows a dialog of any type without a model of its own.
    /// </summary>
    public class ShowEmptyDialogControlEvent : ShowDialogControlEvent
    {
        public ShowEmptyDialogControlEvent(DialogType dialogType) : base(dialogType)
        {
        }
    }
}
